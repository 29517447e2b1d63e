/*
 * Protobuf message for one trading post listing. It pairs a SaleItemMessage and its slot index
 * with the seller's id, name and avatar strings, stored as fields 1 to 5.
 */
using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;
using Belsavel.Game.Trade;

namespace Belsavel.Game.Trade
{
    [Serializable]
    [ProtoContract]
    public class TradingPostSaleItemMessage : ProtobufMessage
    {
        public TradingPostSaleItemMessage()
        {
        }
        /// <summary>
        /// Sets only the sale item and the slot index. The three seller strings stay null until
        /// they are assigned or deserialized.
        /// </summary>
        public TradingPostSaleItemMessage(SaleItemMessage saleItemMessage, int tradingPostSlotIndex)
        {
            saleItem = saleItemMessage;
            this.tradingPostSlotIndex = tradingPostSlotIndex;
        }
        [ProtoMember(1)]
        public SaleItemMessage saleItem;
        [ProtoMember(2)]
        public string sellerFbuid;
        [ProtoMember(3)]
        public string sellerName;
        [ProtoMember(4)]
        public string sellerAvatar;
        [ProtoMember(5)]
        public int tradingPostSlotIndex;
    }
}
