using System.Collections.Generic;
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

    /// <summary>
    /// The crafts the user has queued at a global craft queue.
    /// </summary>
    [ProtoContract]
    public class UserGlobalCraftQueueMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public List<UserGlobalCraftStateMessage> crafts;
    }

    /// <summary>
    /// A queued craft: the recipe's craft id and when its product is ready (Unix seconds).
    /// </summary>
    [ProtoContract]
    public class UserGlobalCraftStateMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int craftId;

        [ProtoMember(2)]
        public long readyTime;
    }
}
