using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.BundlePacks
{
    [ProtoContractTemplate]
    public class BundlePacksDictionaryMessage : ProtobufDictionary<int, BundlePackMessage>
    {
    }

    /// <summary>
    /// A quantity of an item the pack holds.
    /// </summary>
    [ProtoContract]
    public class BundlePackContentMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int itemId;

        [ProtoMember(2)]
        public int quantity;
    }

    /// <summary>
    /// Who the pack is offered to: payers, non-payers, after which packs bought (for a chained
    /// pack), and how long after the user's last purchase.
    /// </summary>
    [ProtoContract]
    public class BundlePackCriteriaMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public bool Payer;

        [ProtoMember(2)]
        public bool NonPayer;

        [ProtoMember(3)]
        public int[] previousPurchaseIds;

        [ProtoMember(4)]
        public long numberOfSecondsSinceLastPurchase;
    }

    /// <summary>
    /// How the pack is shown: its title, the timer or a label in its place, the items shown large,
    /// the product whose price is shown struck through, and the discount.
    /// </summary>
    [ProtoContract]
    public class BundlePackDisplayInfoMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public string title;

        [ProtoMember(2)]
        public bool hideTimer;

        [ProtoMember(3)]
        public string labelInPlaceOfTimer;

        [ProtoMember(4)]
        public List<int> featuredItemIds = new List<int>();

        [ProtoMember(5)]
        public string oldProduct;

        [ProtoMember(6)]
        public int discount;
    }

    /// <summary>
    /// A pack on offer: the store product that buys it, what it holds, who gets it, for how long
    /// (seconds) and how long before the next pack (cooldown, seconds); flags: 1 buy once, 2 low
    /// priority, 4 chained.
    /// </summary>
    [ProtoContract]
    public class BundlePackMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int bundleId;

        [ProtoMember(2)]
        public string productId;

        [ProtoMember(3)]
        public int flags;

        [ProtoMember(4)]
        public int minLevel;

        [ProtoMember(5)]
        public int maxLevel;

        [ProtoMember(6)]
        public long duration;

        [ProtoMember(7)]
        public long cooldown;

        [ProtoMember(8)]
        public BundlePackCriteriaMessage criteria = new BundlePackCriteriaMessage();

        [ProtoMember(9)]
        public BundlePackDisplayInfoMessage displayInfo = new BundlePackDisplayInfoMessage();

        [ProtoMember(10)]
        public List<BundlePackContentMessage> content = new List<BundlePackContentMessage>();
    }

    /// <summary>
    /// The packs on offer, by bundle id, and the pack the user has been shown.
    /// </summary>
    [ProtoContract]
    public class BundlePacksInfoMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public BundlePacksDictionaryMessage bundlePacks = new BundlePacksDictionaryMessage();

        [ProtoMember(2)]
        public UserBundlePackMessage userBundlePack;
    }

    /// <summary>
    /// The pack the user was shown, until when (Unix seconds), and its flags (1: bought).
    /// </summary>
    [ProtoContract]
    public class UserBundlePackMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int bundleId;

        [ProtoMember(2)]
        public long endTime;

        [ProtoMember(3)]
        public int bundleFlags;
    }
}
