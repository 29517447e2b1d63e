using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Loot
{
    [ProtoContractTemplate]
    public class ItemLootDictionaryMessage : ProtobufDictionary<int, ItemLootMessage>
    {
    }

    [ProtoContractTemplate]
    public class LootDropListMessage : ProtobufList<BaseLootDropMessage>
    {
    }

    [ProtoContractTemplate]
    public class LootEntryListMessage : ProtobufList<LootEntryMessage>
    {
    }

    [ProtoContractTemplate]
    public class LootPoolListMessage : ProtobufList<LootPoolMessage>
    {
    }

    [ProtoContractTemplate]
    public class UserLootTrackingListMessage : ProtobufList<UserLootTrackingMessage>
    {
    }

    [ProtoContract]
    public class LootDropItemRewardMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class LootDropKeyRewardMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class LootEntryMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class LootPoolMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class UserLootTrackingMessage : ProtobufMessage
    {
    }
}
