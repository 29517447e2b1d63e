/*
 * Change event reporting that one task of a limited time event finished, given by event id and
 * task index.
 */
using UnityEngine;
using ProtoBuf;
using Belsavel.Core.Protobuf;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;

namespace Belsavel.LimitedTimeEvents
{
    using Belsavel.Core.Global;

    [ProtoContract]
    public class EventTaskFinishedChangeEventMessage : ProtobufMessage, IChangeEvent, ISerializableByteArray
    {
        public EventTaskFinishedChangeEventMessage()
        {
            
        }

        public EventTaskFinishedChangeEventMessage(int eventId, int taskIndex) : this()
        {
            // The header is created only here. The parameterless constructor relies on
            // deserialization to set it.
            ChangeEventMessage = new ChangeEventMessage();
            this.eventId = eventId;
            this.taskIndex = taskIndex;
        }

        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { set; get; }

        [ProtoMember(2)]
        public int eventId;

        [ProtoMember(3)]
        public int taskIndex;
    }
}
