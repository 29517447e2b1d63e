/*
 * Orders and two order components on the wire. An order lists its item requirements and a coin
 * reward. One component marks whether the order came from a discard, and the other lists the items
 * it rewards.
 */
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

        /// <summary>
        /// Stores the caller's list itself, not a copy, so later changes to that list show in the
        /// message.
        /// </summary>
        public OrderItemRewardsComponentMessage(List<ItemQuantityMessage> itemRewards) : this()
        {
            this.itemRewards = itemRewards;
        }

        [ProtoMember(1)]
        public List<ItemQuantityMessage> itemRewards;
    }

    /// <summary>
    /// An order: the items it asks for, the coins it pays, and the time from which it can be
    /// delivered.
    /// </summary>
    [ProtoContract]
    public class OrderMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public string hash;

        [ProtoMember(2)]
        public long readyTime;

        [ProtoMember(3)]
        public List<ItemQuantityMessage> requirements;

        [ProtoMember(4)]
        public int coinReward;

        public ItemQuantityMessage[] ItemRequirements
        {
            // Builds a new array on each read and returns an empty one when requirements is null,
            // so callers can loop without a null check. Resizing the array or replacing its
            // entries leaves the list unchanged.
            get { return requirements == null ? new ItemQuantityMessage[0] : requirements.ToArray(); }
        }
    }
}
