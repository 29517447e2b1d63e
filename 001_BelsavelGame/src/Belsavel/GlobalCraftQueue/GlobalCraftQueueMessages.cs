/*
 * A craft queue's server record: its id, its category and subcategory, and the favor cost of
 * unlocking another queue slot.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;
using Belsavel.Currency;

namespace Belsavel.GlobalCraftQueue
{
    [ProtoContract]
    public class GlobalCraftQueueMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public CostMessage queueSlotUnlockCost;

        [ProtoMember(2)]
        public int id;

        [ProtoMember(3)]
        public int category;

        [ProtoMember(4)]
        public int subcategory;
    }
}
