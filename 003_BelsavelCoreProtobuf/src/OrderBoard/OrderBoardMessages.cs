/*
 * Declares order board contracts: an int-keyed template map of active order tickets, a per-board
 * map whose values are ticket lists, the ticket, slot, requirement and reward messages, and the
 * user's buffered orders. Of these, only the buffered orders message declares a field.
 */
using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.OrderBoard
{
    [ProtoContractTemplate]
    public class ActiveOrdersDictionaryMessage : ProtobufDictionary<int, SingleOrderTicketMessage>
    {
    }

    [ProtoContractTemplate]
    public class UserActiveOrdersPerBoardDictionaryMessage : ProtobufDictionary<int, OrderTicketListMessage>
    {
    }

    [ProtoContract]
    public class SingleOrderItemRequirementMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class SingleOrderRewardMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class SingleOrderSlotMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class SingleOrderTicketMessage : ProtobufMessage
    {
    }

    /// <summary>
    /// The orders the server has drawn for the user's businesses: those assigned to a business and
    /// those waiting for one.
    /// </summary>
    [ProtoContract]
    public class UserBufferedOrdersMessage : ProtobufMessage
    {
        /// <summary>
        /// An empty list writes no elements and can read back as null, so check for null before
        /// using it.
        /// </summary>
        [ProtoMember(1)]
        public List<Belsavel.Game.AppOrderMessage> orders;
    }

    [ProtoContract]
    public class OrderSlotListMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class OrderTicketListMessage : ProtobufMessage
    {
    }
}
