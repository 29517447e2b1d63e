/*
 * Protobuf change event for an expired timed order set. Its only constructor creates the
 * ChangeEventMessage header, so the required field 1 is set before any serialization.
 */
using System;
using ProtoBuf;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
    /// <summary>
    /// The type carries only the shared change-event header.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class TimedOrderExpireOrderSetChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        public TimedOrderExpireOrderSetChangeEventMessage()
        {
            ChangeEventMessage = new ChangeEventMessage();
        }

        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { get; set; }
    }
}
