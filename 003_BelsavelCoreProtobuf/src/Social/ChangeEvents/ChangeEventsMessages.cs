/*
 * Declares change events for accepting a request and for collecting and resending a gift; neither
 * has members.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Social.ChangeEvents
{
    [ProtoContract]
    public class AcceptRequestChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class CollectAndResendGiftChangeEventMessage : ProtobufMessage
    {
    }
}
