using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.GlobalCraftQueue
{
    [ProtoContractTemplate(true)]
    public class GlobalCraftQueueDictionaryMessage : ProtobufDictionary<int, object>
    {
    }

    [ProtoContractTemplate]
    public class UserGlobalCraftQueueDictionaryMessage : ProtobufDictionary<int, UserGlobalCraftQueueMessage>
    {
    }

    [ProtoContract]
    public class StoreGlobalCraftChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class UnlockGlobalCraftSlotChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class UserGlobalCraftQueueMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class UserGlobalCraftStateMessage : ProtobufMessage
    {
    }
}
