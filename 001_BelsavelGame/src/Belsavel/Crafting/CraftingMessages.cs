using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Crafting
{
    [ProtoContract]
    public class CraftMessage : ProtobufMessage, IComparable<CraftMessage>
    {
        [ProtoMember(1)]
        public int craftId;

        [ProtoMember(2)]
        public CraftProductMessage product;

        /// <summary>
        /// Crafts sort by id.
        /// </summary>
        public int CompareTo(CraftMessage other)
        {
            return craftId.CompareTo(other.craftId);
        }
    }

    [ProtoContract]
    public class CraftProductMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int itemId;

        [ProtoMember(2)]
        public int quantity;
    }
}
