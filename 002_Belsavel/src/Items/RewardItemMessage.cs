/*
 * Describes one item reward as a kind plus a number whose meaning depends on that kind.
 */
using System;
using ProtoBuf;
namespace Belsavel.Items {
[System.Serializable]
[ProtoContract]
public class RewardItemMessage : Belsavel.Core.Protobuf.ProtobufMessage {
    /// <summary>
    /// [IGNORE_IN_CLIENT_CODE_GENERATION]
    /// </summary>
    public enum ItemRewardType {
        /// <summary>
        /// The numbers are what goes on the wire, because protobuf-net writes enums as their
        /// integer values. Renumbering an entry changes how stored or sent rewards decode. Zero is
        /// also what an unset rewardType reads as.
        /// </summary>
        ITEM_REWARD_TYPE_NONE                  = 0,
        ITEM_REWARD_TYPE_EXPAND_BOARD          = 1,
        ITEM_REWARD_TYPE_SPEND_CASH            = 2,
        ITEM_REWARD_TYPE_FERTILIZER            = 3,
        ITEM_REWARD_TYPE_FERTILIZE_ALL         = 4,
        ITEM_REWARD_TYPE_CRATE                 = 5,
        ITEM_REWARD_TYPE_GATHER_HELPER         = 6,
        ITEM_REWARD_TYPE_REFILL_ENERGY         = 7,
        ITEM_REWARD_TYPE_TOOL                  = 8,
        ITEM_REWARD_TYPE_AVATAR_ITEM           = 9,
        /// <summary>
        /// Values jump from 9 to 12 here. A new entry needs a number that no existing entry already
        /// uses.
        /// </summary>
        ITEM_REWARD_TYPE_AFFECT_STAT           = 12,
        ITEM_REWARD_TYPE_PACK                  = 13,
        ITEM_REWARD_TYPE_GIFT_FAVOR            = 14,
        ITEM_REWARD_TYPE_SPEND_FOOD            = 15,
        ITEM_REWARD_TYPE_LOOT_CASH             = 16,
        ITEM_REWARD_TYPE_LOOT_ENERGY           = 17,
        ITEM_REWARD_TYPE_UNIQUE_BUNDLE_ITEM    = 18,
        ITEM_REWARD_TYPE_LOOT_FOOD             = 19,
        ITEM_REWARD_TYPE_LOOT_FAVOR            = 20,
        ITEM_REWARD_TYPE_ITEM                  = 21,
        ITEM_REWARD_TYPE_CITIZEN               = 22,
        ITEM_REWARD_TYPE_PACK_ENERGY           = 23,
        ITEM_REWARD_TYPE_MILESTONE_STAR        = 24,
        ITEM_REWARD_TYPE_LOOT_EXP              = 25
    }

    [ProtoMember(1)] public ItemRewardType rewardType;
    /// <summary>
    /// Its meaning is not fixed by this class. It depends on rewardType.
    /// </summary>
    [ProtoMember(2)] public int rewardValue;
}
}
