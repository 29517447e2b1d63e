/*
 * Protobuf change event for starting a timed order set. Its constructor creates the
 * ChangeEventMessage header, which is serialized as required field 1.
 */
using System;
using ProtoBuf;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
    [Serializable]
    [ProtoContract]
    public class TimedOrderStartOrderSetChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        public TimedOrderStartOrderSetChangeEventMessage()
        {
            ChangeEventMessage = new ChangeEventMessage();
        }

        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { get; set; }
    }
}
