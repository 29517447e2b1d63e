/*
 * Protobuf change event for completing a single timed order with favor. The constructor creates a
 * new ChangeEventMessage header as field 1 and stores the favor amount and the order index as
 * optional fields 2 and 3.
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
    public class TimedOrderCompleteOrderWithFavorChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        public TimedOrderCompleteOrderWithFavorChangeEventMessage(int favorAmount, int index)
        {
            ChangeEventMessage = new ChangeEventMessage();
            this.favorAmount = favorAmount;
            this.index = index;
        }

        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { get; set; }
        /// <summary>
        /// Being optional, an int field left at 0 reads back as 0.
        /// </summary>
        [ProtoMember(2, IsRequired = false)]
        public int favorAmount;
        [ProtoMember(3, IsRequired = false)]
        public int index;
    }

}
