/*
 * Protobuf change event for completing a whole timed order set. The constructor sets only the
 * header, so lootDropIds and hash stay null until Initialize fills them.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;


namespace Belsavel.Game.ChangeEvents
{
    [Serializable]
    [ProtoContract]
    public class TimedOrderCompleteOrdersetChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        public TimedOrderCompleteOrdersetChangeEventMessage()
        {
            ChangeEventMessage = new ChangeEventMessage();

        }

        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { get; set; }
        [ProtoMember(2, IsRequired = false)]
        public IntToIntDictionaryMessage lootDropIds;
        [ProtoMember(3, IsRequired = false)]
        public string hash;

        /// <summary>
        /// Call after construction to fill the loot drop map and hash. It wraps the given map in an
        /// IntToIntDictionaryMessage and replaces any header made earlier with a new one.
        /// </summary>
        public void Initialize(Dictionary<int, int> lootDropIds, string hash)
        {
            ChangeEventMessage = new ChangeEventMessage();
            this.lootDropIds = new IntToIntDictionaryMessage(lootDropIds);
            this.hash = hash;
        }
    }

}
