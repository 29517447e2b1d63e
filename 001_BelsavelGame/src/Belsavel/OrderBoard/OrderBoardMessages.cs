using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;
using Belsavel.Items;

namespace Belsavel.OrderBoard
{
    [ProtoContract]
    public class OrderDiscardComponentMessage : ProtobufMessage
    {
        public OrderDiscardComponentMessage()
        {
        }

        public OrderDiscardComponentMessage(bool fromDiscard) : this()
        {
            this.fromDiscard = fromDiscard;
        }

        [ProtoMember(1)]
        public bool fromDiscard;
    }

    [ProtoContract]
    public class OrderItemRewardsComponentMessage : ProtobufMessage
    {
        public OrderItemRewardsComponentMessage()
        {
        }

        public OrderItemRewardsComponentMessage(List<ItemQuantityMessage> itemRewards) : this()
        {
            this.itemRewards = itemRewards;
        }

        [ProtoMember(1)]
        public List<ItemQuantityMessage> itemRewards;
    }

    [ProtoContract]
    public class OrderMessage : ProtobufMessage
    {
    }
}
