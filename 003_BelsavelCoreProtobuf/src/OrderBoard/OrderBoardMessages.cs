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

    [ProtoContract]
    public class UserBufferedOrdersMessage : ProtobufMessage
    {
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
