/*
 * Change event reporting that a limited time event reached a finished state. It carries the event
 * id and the state as plain ints.
 */
using UnityEngine;
using ProtoBuf;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using Belsavel.Core.ChangeEvents;

namespace Belsavel.LimitedTimeEvents
{
    using Belsavel.Core.Global;

    [ProtoContract]
    public class EventStateFinishedChangeEventMessage : ProtobufMessage, IChangeEvent, ISerializableByteArray
    {
        public EventStateFinishedChangeEventMessage()
        {
            
        }

        public EventStateFinishedChangeEventMessage(int eventId, int eventState) : this()
        {
            // Only this constructor creates the header. The parameterless one leaves it null until
            // field 1 is deserialized.
            ChangeEventMessage = new ChangeEventMessage();
            this.eventId = eventId;
            this.eventState = eventState;
        }

        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { set; get; }

        [ProtoMember(2)]
        public int eventId;

        [ProtoMember(3)]
        public int eventState;
    }
}
