/*
 * Change event for fertilizing a craft in one slot of a global craft queue. It carries the same
 * queue, craft and slot fields as the enqueue event, plus a favor cost as field 5.
 */
using UnityEngine;
using ProtoBuf;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using Belsavel.Core.ChangeEvents;

namespace Belsavel.GlobalCraftQueue
{
    using Belsavel.Core.Global;

    [ProtoContract]
    public class FertilizeGlobalCraftChangeEventMessage : ProtobufMessage, IChangeEvent, ISerializableByteArray
    {
        public FertilizeGlobalCraftChangeEventMessage()
        {
            
        }

        public FertilizeGlobalCraftChangeEventMessage(int craftQueueId, int craftId, int slotIndex, int favorCost) : this()
        {
            // The header is built here. The parameterless constructor leaves it null for
            // deserialization to fill.
            ChangeEventMessage = new ChangeEventMessage();
            this.craftQueueId = craftQueueId;
            this.craftId = craftId;
            this.slotIndex = slotIndex;
            this.favorCost = favorCost;
        }

        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { set; get; }

        [ProtoMember(2)]
        public int craftQueueId;

        [ProtoMember(3)]
        public int craftId;

        [ProtoMember(4)]
        public int slotIndex;

        [ProtoMember(5)]
        public int favorCost;
    }
}
