/*
 * Records that a slot was unlocked on the container at the given cell. The cell id is the only
 * payload. It sits in the wrapped CellChangeEventMessage, which both interface properties read.
 */
using ProtoBuf;
using Belsavel.CellBoard.UserItemComponent;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
	[ProtoContract]
	public class ContainerUnlockSlotChangeEventMessage : Belsavel.Core.Protobuf.ProtobufMessage, IChangeEvent, Belsavel.CellBoard.ICellChangeEvent
	{
		[ProtoMember(1, IsRequired = true)]
		public CellChangeEventMessage cellChangeEventMessage;
		
		public ContainerUnlockSlotChangeEventMessage() : base()
		{
		}
		
		public ContainerUnlockSlotChangeEventMessage(ulong cellId) : this()
		{
			cellChangeEventMessage = new CellChangeEventMessage(cellId);
		}

		#region IChangeEvent implementation
		/// <summary>
		/// This is null until the cell-id constructor or deserialization fills the field.
		/// </summary>
		public CellChangeEventMessage CellChangeEventMessage
		{
			get { return cellChangeEventMessage; }
		}

		/// <summary>
		/// This throws while cellChangeEventMessage is null, because it dereferences that field.
		/// </summary>
		public ChangeEventMessage ChangeEventMessage
		{
			get { return cellChangeEventMessage.ChangeEventMessage; }
		}
		#endregion
	}
}
