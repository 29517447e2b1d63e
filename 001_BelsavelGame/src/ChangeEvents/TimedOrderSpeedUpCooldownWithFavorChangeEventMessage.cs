/*
 * Protobuf change event for speeding up a timed order cooldown with favor. It carries a
 * ChangeEventMessage header as required field 1 and the favor amount as optional field 2.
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
    public class TimedOrderSpeedUpCooldownWithFavorChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        /// <summary>
        /// Leaves ChangeEventMessage null. The favor-amount constructor chains here first and then
        /// creates the header.
        /// </summary>
        public TimedOrderSpeedUpCooldownWithFavorChangeEventMessage()
        {
        }

        public TimedOrderSpeedUpCooldownWithFavorChangeEventMessage(int favorAmount)
            : this()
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
