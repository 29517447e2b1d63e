/*
 * Declares loot contracts: an int-keyed template map of item loot, template lists of drops,
 * entries, pools and user loot tracking, and the item and key reward messages. An entry ties a
 * string key to a list of item rewards, each one an item id with a quantity.
 */
using System.Collections.Generic;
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

    /// <summary>
    /// An item a loot drop gives, and how many.
    /// </summary>
    [ProtoContract]
    public class LootDropItemRewardMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int itemId;

        /// <summary>
        /// Reads as 0 when absent from the data, the same as an explicit zero.
        /// </summary>
        [ProtoMember(2)]
        public int quantity;
    }

    [ProtoContract]
    public class LootDropKeyRewardMessage : ProtobufMessage
    {
    }

    /// <summary>
    /// A loot entry: the items a reward naming its key gives.
    /// </summary>
    [ProtoContract]
    public class LootEntryMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public string key;

        /// <summary>
        /// An empty list writes no elements, so it can read back as null; check for null before
        /// iterating.
        /// </summary>
        [ProtoMember(2)]
        public List<LootDropItemRewardMessage> itemRewards;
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
