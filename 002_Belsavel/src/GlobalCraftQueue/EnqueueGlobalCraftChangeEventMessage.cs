/*
 * Change event for putting a craft into one slot of a global craft queue, given by queue id, craft
 * id and slot index.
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
    public class EnqueueGlobalCraftChangeEventMessage : ProtobufMessage, IChangeEvent, ISerializableByteArray
    {
        public EnqueueGlobalCraftChangeEventMessage()
        {
            
        }

        public EnqueueGlobalCraftChangeEventMessage(int craftQueueId, int craftId, int slotIndex) : this()
        {
            // Only this constructor creates the header. After the parameterless one it stays null
            // until deserialization fills the required field 1.
            ChangeEventMessage = new ChangeEventMessage();
            this.craftQueueId = craftQueueId;
            this.craftId = craftId;
            this.slotIndex = slotIndex;
        }

        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { set; get; }

        [ProtoMember(2)]
        public int craftQueueId;

        [ProtoMember(3)]
        public int craftId;

        [ProtoMember(4)]
        public int slotIndex;
    }
}
