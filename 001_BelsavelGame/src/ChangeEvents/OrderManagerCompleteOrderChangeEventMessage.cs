/*
 * Records the completion of an order on a cell. It carries the order hash, the next order hash, a
 * discard flag, the loot drop ids, and how any missing items are paid for with client favor. The
 * event is built with the parameterless constructor and filled with Initialize. Initialize builds
 * a CellChangeEventMessage for the cell and reuses its ChangeEventMessage as this event's field 1,
 * so both interfaces see the same change event.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Belsavel.CellBoard;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
	[Serializable]
	[ProtoContract]
	public class OrderManagerCompleteOrderChangeEventMessage : Belsavel.Core.Protobuf.ProtobufMessage, IChangeEvent, ICellChangeEvent
	{
		[ProtoMember(1, Name="changeEventMessage", IsRequired = true)]
		public ChangeEventMessage ChangeEventMessage
        {
            get;
            set;
        }
		
		/// <summary>
		/// This field has no ProtoMember, so it is never serialized. It stays null before
		/// Initialize and on any deserialized instance, and CellChangeEventMessage then returns
		/// null.
		/// </summary>
		private CellChangeEventMessage _cellChangeEventMessage;

		public  CellChangeEventMessage CellChangeEventMessage
		{
			get { return _cellChangeEventMessage; }
		}

		[ProtoMember(2)]
		public string orderHash;
		
		[ProtoMember(3)]
		public string nextOrderHash;
		
		[ProtoMember(4)]
		public bool shouldDiscard;
		
		[ProtoMember(5)]
		public ulong cellId;
		
		[ProtoMember(6)]
		public IntToIntDictionaryMessage lootDropIds;
		
		[ProtoMember(7)]
		public bool isFirstTimeUserOrder;
		
		[ProtoMember(8)]
		public bool shouldBuyMissingItems;
		
		[ProtoMember(9)]
		public int missingItemsClientFavorCost;
		
		public OrderManagerCompleteOrderChangeEventMessage() : base()
		{
            ChangeEventMessage = new ChangeEventMessage();
		}
		
		public void Initialize(string orderHash, string nextOrderHash, bool shouldDiscard, ulong cellId, Dictionary<int, int> lootDropIds, bool isFirstTimeUserOrder, bool shouldBuyMissingItems, int missingItemsClientFavorCost)
		{
			// The cell message must be built first, because the next line takes this event's
			// ChangeEventMessage from it.
			_cellChangeEventMessage = new CellChangeEventMessage(cellId);
            ChangeEventMessage = _cellChangeEventMessage.ChangeEventMessage;
            this.orderHash = orderHash;
            this.nextOrderHash = nextOrderHash;
            this.shouldDiscard = shouldDiscard;
            // The cell id is stored twice: once inside the unserialized cell message and once here
            // as field 5. This copy is the one that reaches the wire.
            this.cellId = cellId;
			// The plain dictionary is wrapped in IntToIntDictionaryMessage so that it can be
			// serialized as field 6.
			this.lootDropIds = new IntToIntDictionaryMessage(lootDropIds);
            this.isFirstTimeUserOrder = isFirstTimeUserOrder;
            this.shouldBuyMissingItems = shouldBuyMissingItems;
            this.missingItemsClientFavorCost = missingItemsClientFavorCost;
		}
	}
}
