/*
 * A protobuf message pairing a world event id with a user count.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.WorldEvent
{
    [ProtoContract]
    public class UserWorldEventMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int worldEventId;

        [ProtoMember(2)]
        public int userCount;
    }
}
