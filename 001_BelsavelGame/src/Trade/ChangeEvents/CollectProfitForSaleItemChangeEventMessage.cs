/*
 * Records that the profit for the sale item in one slot was collected. The slot index is the only
 * payload besides a fresh ChangeEventMessage.
 */
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.Trade.ChangeEvents
{
	[ProtoContract]
	public class CollectProfitForSaleItemChangeEventMessage : Belsavel.Core.Protobuf.ProtobufMessage, IChangeEvent
	{		
		[ProtoMember(1, Name="changeEventMessage", IsRequired = true)]
		public ChangeEventMessage ChangeEventMessage
        {
            get;
            set;
        }
		
		[ProtoMember(2)]
		public int slotIndex;
		
		/// <summary>
		/// This leaves ChangeEventMessage null. Only the slot constructor creates one.
		/// </summary>
		public CollectProfitForSaleItemChangeEventMessage() : base()
		{
		}
		
		public CollectProfitForSaleItemChangeEventMessage(int slotIndex) : this()
		{
            ChangeEventMessage = new ChangeEventMessage();
            this.slotIndex = slotIndex;
		}
	}
}
