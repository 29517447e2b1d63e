/*
 * Protobuf change event for completing a timed order set with favor. The constructor creates a new
 * ChangeEventMessage header as required field 1 and stores the favor amount as optional field 2.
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
    public class TimedOrderCompleteOrdersetWithFavorChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        public TimedOrderCompleteOrdersetWithFavorChangeEventMessage(int favorAmount)
        {
            ChangeEventMessage = new ChangeEventMessage();
            this.favorAmount = favorAmount;
        }

        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { get; set; }
        [ProtoMember(2, IsRequired = false)]
        public int favorAmount;
        
    }
}
