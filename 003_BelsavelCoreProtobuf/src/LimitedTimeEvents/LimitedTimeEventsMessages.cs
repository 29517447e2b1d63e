/*
 * Declares limited-time event contracts: template lists of events and of event progress, their
 * element messages, a task message, and a collect-completed-rewards request with its response.
 * None of the messages declares members of its own.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.LimitedTimeEvents
{
    [ProtoContractTemplate]
    public class LimitedTimeEventListMessage : ProtobufList<LimitedTimeEventMessage>
    {
    }

    [ProtoContractTemplate]
    public class LimitedTimeEventProgressListMessage : ProtobufList<LimitedTimeEventProgressMessage>
    {
    }

    [ProtoContract]
    public class CollectEventCompletedRewardsMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class CollectEventCompletedRewardsResponseMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class LimitedTimeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class LimitedTimeEventProgressMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class LimitedTimeEventTaskMessage : ProtobufMessage
    {
    }
}
