using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Items
{
    /// <summary>
    /// How an item stands on the board: its footprint, art, build time and gem cost to finish
    /// building, the behaviours its cell gets, the capacity when it is a storage building, and the
    /// item it upgrades to with the parts the upgrade takes.
    /// </summary>
    [ProtoContract]
    public class CellBoardItemMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int width;

        [ProtoMember(2)]
        public int height;

        [ProtoMember(3)]
        public string prefabName;

        [ProtoMember(4)]
        public int maturity;

        [ProtoMember(5)]
        public int buildMaturity;

        [ProtoMember(6)]
        public int buildFertilizeCost;

        [ProtoMember(7)]
        public List<string> behaviours;

        [ProtoMember(8)]
        public List<int> entities;

        [ProtoMember(9)]
        public int storageCapacity;

        [ProtoMember(10)]
        public int upgradeItemId;

        [ProtoMember(11)]
        public List<ItemQuantityMessage> upgradeParts;
    }

    /// <summary>
    /// An item of the game: its name and category, its coin price and selling price, and whether it
    /// may be stored or sold; a limited time item is sold until limitedEndTime.
    /// </summary>
    [ProtoContract]
    public class ItemMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public string name;

        [ProtoMember(3)]
        public int category;

        [ProtoMember(4)]
        public int subCategory;

        [ProtoMember(5)]
        public int cashCost;

        [ProtoMember(6)]
        public int sellingPrice;

        [ProtoMember(7)]
        public string thumbnail;

        [ProtoMember(8)]
        public bool isStorable;

        [ProtoMember(9)]
        public bool isNonSellable;

        [ProtoMember(10)]
        public long limitedEndTime;

        [ProtoMember(11)]
        public int favorCost;

        [ProtoMember(12)]
        public Belsavel.Currency.GameCurrencyAmountGroupMessage currencyCost;

        /// <summary>
        /// The text key shown instead of the item's quantity, formatted with bonusAmount as a time.
        /// </summary>
        [ProtoMember(13)]
        public string labelReplacement;

        /// <summary>
        /// Seconds of the bonus the item gives.
        /// </summary>
        [ProtoMember(14)]
        public int bonusAmount;
    }

    [ProtoContract]
    public class ItemQuantityMessage : ProtobufMessage
    {
        public ItemQuantityMessage()
        {
        }

        public ItemQuantityMessage(int itemId, int quantity) : this()
        {
            this.itemId = itemId;
            this.quantity = quantity;
        }

        [ProtoMember(1)]
        public int itemId;

        [ProtoMember(2)]
        public int quantity;
    }
}
