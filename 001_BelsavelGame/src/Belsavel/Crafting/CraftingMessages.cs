using System;
using System.Collections.Generic;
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
        /// The items the craft takes.
        /// </summary>
        [ProtoMember(3)]
        public List<CraftPartMessage> parts;

        /// <summary>
        /// The global craft queue (the building) that crafts it.
        /// </summary>
        [ProtoMember(4)]
        public int globalCraftQueueId;

        [ProtoMember(5)]
        public string name;

        /// <summary>
        /// Crafts sort by id.
        /// </summary>
        public int CompareTo(CraftMessage other)
        {
            return craftId.CompareTo(other.craftId);
        }
    }

    [ProtoContract]
    public class CraftPartMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int itemId;

        [ProtoMember(2)]
        public int quantity;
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
