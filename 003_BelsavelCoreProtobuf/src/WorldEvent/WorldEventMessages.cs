using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.WorldEvent
{
    [ProtoContract]
    public class UserWorldEventMessage : ProtobufMessage
    {
    }
}
