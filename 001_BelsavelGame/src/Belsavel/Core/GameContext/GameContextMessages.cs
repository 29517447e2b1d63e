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

        [ProtoMember(5)]
        public long id;

        /// <summary>
        /// When the user last bought from the store (Unix seconds); 0 if never.
        /// </summary>
        [ProtoMember(6)]
        public int lastPurchaseTime;
    }
}
