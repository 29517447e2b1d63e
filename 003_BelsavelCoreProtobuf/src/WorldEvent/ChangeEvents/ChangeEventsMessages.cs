/*
 * Carries one world event resource purchase as a protobuf change event. The five-argument
 * constructor creates a fresh ChangeEventMessage and copies in the event id, item id, count, favor
 * cost and threshold flag.
 */
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.WorldEvent.ChangeEvents
{
    [ProtoContract]
    public class BuyWorldEventResourceChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        /// <summary>
        /// Leaves ChangeEventMessage null and every field at its default.
        /// </summary>
        public BuyWorldEventResourceChangeEventMessage()
        {
        }

        public BuyWorldEventResourceChangeEventMessage(int worldEventId, int itemId, int count, int favorCost, bool isThreshold) : this()
        {
            ChangeEventMessage = new ChangeEventMessage();
            this.worldEventId = worldEventId;
            this.itemId = itemId;
            this.count = count;
            this.favorCost = favorCost;
            this.isThreshold = isThreshold;
        }

        /// <summary>
        /// Field 1 is marked required and given an explicit name. Only the five-argument
        /// constructor sets it.
        /// </summary>
        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { get; set; }

        [ProtoMember(2)]
        public int worldEventId;

        [ProtoMember(3)]
        public int itemId;

        [ProtoMember(4)]
        public int count;

        [ProtoMember(5)]
        public int favorCost;

        [ProtoMember(6)]
        public bool isThreshold;
    }
}
