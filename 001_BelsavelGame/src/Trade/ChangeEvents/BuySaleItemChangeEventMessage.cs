/*
 * Protobuf change event recording the purchase of a sale item: a user profile id, which item and
 * how many, the price, start and scheduled sold times, a slot index and a trading post slot index,
 * a flag and a digest string.
 */
using Belsavel.Core.ChangeEvents;
using Belsavel.Items;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Game.Trade.ChangeEvents
{
	[ProtoContract]
	public class BuySaleItemChangeEventMessage: ProtobufMessage, IChangeEvent
	{
		public BuySaleItemChangeEventMessage() : base()
		{
		}

        /// <summary>
        /// Chains to the parameterless constructor, then creates the ChangeEventMessage, which the
        /// parameterless constructor alone leaves null.
        /// </summary>
        public BuySaleItemChangeEventMessage(string userProfileId, int itemId, int itemQuantity, int price, long startTime, long scheduledSoldTime, int slotIndex, int flag, string digest, int tradingPostSlotIndex) : this()
		{
			ChangeEventMessage = new ChangeEventMessage();
			this.userProfileId = userProfileId;
			// itemId and itemQuantity are folded into one ItemQuantityMessage, so both come back
			// only through the itemQuantity field.
			this.itemQuantity = new ItemQuantityMessage(itemId, itemQuantity); 
			this.price = price;
			this.startTime = startTime;
			this.scheduledSoldTime = scheduledSoldTime;
			this.slotIndex = slotIndex;
			this.flag = flag;
			this.digest = digest;
			this.tradingPostSlotIndex = tradingPostSlotIndex;
		}

		#region IChangeEvent implementation

		[ProtoMember(1, Name="changeEventMessage", IsRequired = true)]
		public ChangeEventMessage ChangeEventMessage { get; set; }

		[ProtoMember(2)]
		public string userProfileId;

		[ProtoMember(3)]
		public ItemQuantityMessage itemQuantity;

		[ProtoMember(4)]
		public int price;

		[ProtoMember(5)]
		public long startTime;

		[ProtoMember(6)]
		public long scheduledSoldTime;

		[ProtoMember(7)]
		public int slotIndex;

		[ProtoMember(8)]
		public int flag;

		[ProtoMember(9)]
		public string digest;

		[ProtoMember(10)]
		public int tradingPostSlotIndex;

		#endregion
	}
}
