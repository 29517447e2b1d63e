using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard
{
    [ProtoContract]
    public class CellMessage : ProtobufMessage
    {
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
