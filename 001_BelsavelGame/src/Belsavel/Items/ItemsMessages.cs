using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Items
{
    [ProtoContract]
    public class CellBoardItemMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class ItemMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class ItemQuantityMessage : ProtobufMessage
    {
        public ItemQuantityMessage()
        {
        }

        public ItemQuantityMessage(int itemId, int quantity) : this()
        {
            this.itemId = itemId;
            this.quantity = quantity;
        }

        [ProtoMember(1)]
        public int itemId;

        [ProtoMember(2)]
        public int quantity;
    }
}
