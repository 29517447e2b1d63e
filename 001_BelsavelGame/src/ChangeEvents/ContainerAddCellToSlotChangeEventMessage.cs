/*
 * Records that a cell was added to a slot of a container cell. The container's id goes into the
 * wrapped CellChangeEventMessage and the added cell's id into field 2. Both IChangeEvent and
 * ICellChangeEvent are answered from that one wrapped message.
 */
using ProtoBuf;
using Belsavel.CellBoard.UserItemComponent;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
	[ProtoContract]
	public class ContainerAddCellToSlotChangeEventMessage : Belsavel.Core.Protobuf.ProtobufMessage, IChangeEvent, Belsavel.CellBoard.ICellChangeEvent
	{
		[ProtoMember(1, IsRequired = true)]
		public CellChangeEventMessage cellChangeEventMessage;
		
		[ProtoMember(2)]
		public ulong addedCellId;
		
		public ContainerAddCellToSlotChangeEventMessage() : base()
		{
		}
		
		public ContainerAddCellToSlotChangeEventMessage(ulong containerCellId, ulong addedCellId) : this()
		{
			cellChangeEventMessage = new CellChangeEventMessage(containerCellId);
			this.addedCellId = addedCellId;
		}

		#region IChangeEvent implementation
		/// <summary>
		/// This returns the field itself, so it is null until a constructor with ids or
		/// deserialization sets it.
		/// </summary>
		public CellChangeEventMessage CellChangeEventMessage
		{
			get { return cellChangeEventMessage; }
		}

		/// <summary>
		/// This shares its source with CellChangeEventMessage, so the two properties stay in step.
		/// Unlike that property, this one throws rather than returning null while the field is
		/// unset.
		/// </summary>
		public ChangeEventMessage ChangeEventMessage
		{
			get { return cellChangeEventMessage.ChangeEventMessage; }
		}
		#endregion
	}
}
