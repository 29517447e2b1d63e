using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.GameContext
{
    [ProtoContract]
    public class UserInfoMessage : ProtobufMessage
    {
    }
}
