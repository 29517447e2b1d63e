/*
 * Declares contracts for app request history and app request limits; neither has members.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Social
{
    [ProtoContract]
    public class AppRequestHistoryMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class AppRequestLimitMessage : ProtobufMessage
    {
    }
}
