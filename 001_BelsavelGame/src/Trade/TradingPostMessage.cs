/*
 * Protobuf message for a trading post: a list of sale items, a creation time as a long and a
 * digest string, stored as fields 1 to 3.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.Trade
{
    [Serializable]
    [ProtoContract]
    public class TradingPostMessage : ProtobufMessage
    {
        public TradingPostMessage()
        {
        }
        [ProtoMember(1)]
        public List<TradingPostSaleItemMessage> saleItems;
        [ProtoMember(2)]
        public long creationTime;
        [ProtoMember(3)]
        public string digest;
    }
}
