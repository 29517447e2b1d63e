/*
 * One reward of a world event: an item and its quantity, with an isUnlock flag.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.WorldEvent
{
    [ProtoContract]
    public class WorldEventItemRewardMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int itemId;

        [ProtoMember(2)]
        public int itemQuantity;

        [ProtoMember(3)]
        public bool isUnlock;
    }
}
