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
    }
}
