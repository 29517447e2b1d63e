using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.GameContext
{
    [ProtoContract]
    public class UserInfoMessage : ProtobufMessage
    {
        [ProtoMember(2)]
        public int cash;

        [ProtoMember(3)]
        public int favor;

        [ProtoMember(4)]
        public int level;
    }
}
