/*
 * Protobuf change event for completing a single timed order. The constructor always creates a new
 * ChangeEventMessage header as required field 1 and stores the order index as optional field 2.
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
    public class TimedOrderCompleteOrderChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        public TimedOrderCompleteOrderChangeEventMessage(int index)
        {
            ChangeEventMessage = new ChangeEventMessage();
            this.index = index;
        }

        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { get; set; }
        [ProtoMember(2, IsRequired = false)]
        public Int32 index;
    }

}
