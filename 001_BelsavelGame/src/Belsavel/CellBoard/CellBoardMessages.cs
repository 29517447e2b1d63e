using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard
{
    [ProtoContract]
    public class CellMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public ulong cellId;

        [ProtoMember(2)]
        public int itemId;
    }

    [ProtoContract]
    public class UserItemMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int itemId;

        [ProtoMember(2)]
        public int count;
    }
}
