/*
 * Records that an item was removed from the slots of a container cell. The container is identified
 * by a cell id inside the wrapped CellChangeEventMessage, while removedItemId is an int item id
 * rather than a cell id. Both interface properties read the one wrapped message.
 */
using ProtoBuf;
using Belsavel.CellBoard.UserItemComponent;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
	[ProtoContract]
	public class ContainerRemoveItemFromSlotsChangeEventMessage : Belsavel.Core.Protobuf.ProtobufMessage, IChangeEvent, Belsavel.CellBoard.ICellChangeEvent
	{
		[ProtoMember(1, IsRequired = true)]
		public CellChangeEventMessage cellChangeEventMessage;
		
		[ProtoMember(2)]
		public int removedItemId;
		
		public ContainerRemoveItemFromSlotsChangeEventMessage() : base()
		{
		}
		
		public ContainerRemoveItemFromSlotsChangeEventMessage(ulong containerCellId, int removedItemId) : this()
		{
			cellChangeEventMessage = new CellChangeEventMessage(containerCellId);
			this.removedItemId = removedItemId;
		}

		#region IChangeEvent implementation

		/// <summary>
		/// This returns the field itself, so it is null until the constructor with ids or
		/// deserialization sets it.
		/// </summary>
		public CellChangeEventMessage CellChangeEventMessage
		{
			get { return cellChangeEventMessage; }
		}

		/// <summary>
		/// This reads through the same field as CellChangeEventMessage but throws instead of
		/// returning null while that field is unset.
		/// </summary>
		public ChangeEventMessage ChangeEventMessage
		{
			get { return cellChangeEventMessage.ChangeEventMessage; }
		}
		#endregion


	}
}
