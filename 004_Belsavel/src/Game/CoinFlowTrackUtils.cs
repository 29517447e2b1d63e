using System.Collections.Generic;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.Events;
using Belsavel.Items;
using Belsavel.Quests;
using Belsavel.Rewards;
using Belsavel.JalneLio;

namespace Belsavel.Game {
    /// <summary>
    /// Sends coin inflow and outflow records. One shared instance listens for item upgrades, and a
    /// static handler listens for quest completion.
    /// </summary>
    public class CoinFlowTrackUtils : IEventListener<UpgradeItemEvent>
    {
        public const string kChannelInflow = "CoinInflow";
        public const string kChannelOutflow = "CoinOutflow";
        public const string kActionSellCell = "SellCell";
        public const string kActionGemPurchase = "GemPurchase";
        public const string kActionDailyBonus = "DailyBonus";
        public const string kActionOrderComplete = "OrderComplete";
        public const string kActionSocialSell = "SocialSell";
        public const string kActionQuestReward = "QuestReward";
        public const string kActionLootRoll = "LootRoll";
        public const string kActionBoardwalkOrder = "BoardwalkOrder";
        public const string kActionCityHall = "CityHall";
        public const string kActionExpansionBuyCoins = "ExpansionBuyCoins"; // Coins inflow to buy a plot
        public const string kActionGemPurchaseUpsell = "GemPurchaseUpsell";
        public const string kActionWorldEventReward = "WorldEventReward";
        public const string kActionMarketPurchase = "MarketPurchase";
        public const string kActionSocialBuy = "SocialBuy";
        public const string kActionExpansionPurchase = "ExpansionPurchase"; // Coin outflow to buy a plot (negative inflow)
        public const string kActionCityHallLevelUp = "CityHallLevelUp";
        public const string kActionUpgradeItem = "UpgradeItem";

        /// <summary>
        /// Guards InitListeners, so repeated calls never attach handlers twice and never log each
        /// flow twice.
        /// </summary>
        private static bool Initialized = false;

        private static CoinFlowTrackUtils _instance = null;
        private static CoinFlowTrackUtils Instance()
        {
            if (_instance == null)
            {
                _instance = new CoinFlowTrackUtils();
            }
            return _instance;
        }

        public static void InitListeners()
        {
            if (Initialized)
            {
                return;
            }
            
            QuestManager.OnQuestComplete += OnQuestCompleted;
            EventManager.AttachListener(Instance());

            Initialized = true;
        }

        /// <summary>
        /// Tracks the coins spent when a user upgrades an item.
        /// </summary>
        /// <param name="eventReceived"></param>
        public void OnEventReceived(UpgradeItemEvent eventReceived)
        {
            // The event carries the upgraded item id. The cost is read from the previous level's
            // PartsForUpgrade.
            int prevItemLevelId = ItemUpgradeManager.Instance.PreviousLevelItemId(eventReceived.ItemId);
            ItemUpgradeModel itemUpgradeModel = new ItemUpgradeModel(prevItemLevelId);
            ConstructablePartList itemUpgradeParts = itemUpgradeModel.PartsForUpgrade;
            int coinsSpent = 0;
            for (int i = 0; i < itemUpgradeParts.Count; ++i)
            {
                ConstructablePart part = itemUpgradeParts[i];
                // Only parts paid in coins count, and QuantityNeeded is truncated to int.
                if (CellBoardItemManager.Instance.GetCurrencyType(part.PartId) == CurrencyType.COINS)
                {
                    coinsSpent += (int)part.QuantityNeeded;
                }
            }

            // Upgrades that cost no coins are not logged.
            if (coinsSpent > 0)
            {
                LogCoinflow(false, kActionUpgradeItem, new List<int>{ prevItemLevelId }, null, name: string.Empty, amount: 0, coins: coinsSpent);
            }
        }

        public void AttachToEvents()
        {

        }

        public void DetachFromEvents()
        {

        }

        private static void OnQuestCompleted(IQuest quest)
        {
            int money = 0;
            // Only CashReward entries count toward the quest's coin total, and all other reward
            // types are skipped.
            foreach (var reward in quest.Rewards)
            {
                CashReward cashReward = reward as CashReward;
                if (cashReward == null)
                {
                    continue;
                }
                money += cashReward.Count();
            }
            if (money > 0)
            {
                // A quest with no cash reward logs nothing.
                LogCoinflow(true, kActionQuestReward, new List<int> { quest.Id }, null, name: string.Empty, amount: 0, coins: money);
            }
        }

        /// <summary>
        /// Logs a coinflow.
        /// </summary>
        /// <param name="isInflow">
        /// True if a flow is a coin inflow (coins entering the system). False otherwise (coin outflow, coins leaving system).
        /// </param>
        /// <param name="action">
        /// The action leading to the coinflow. Usually a kAction... constant.
        /// </param>
        /// <param name="itemIds">
        /// The ids of the primary items involved in the coinflow.
        /// </param>
        /// <param name="itemIds2">
        /// The ids of the secondary items involved in the coinflow. Usually null.
        /// </param>
        /// <param name="name">
        /// The name of the item(s) involved in the coinflow.  Usually a specific identifier string such as 'silver_coins'.
        /// </param>
        /// <param name="amount">
        /// The number of items involved in a coinflow.
        /// </param>
        public static void LogCoinflow(bool isInflow, string action, List<int> itemIds = null, List<int> itemIds2 = null, 
            string name = "", int amount = 0, int coins = 0)
        {
            // coins is the number of coins moved. Callers shown pass it only when it is above
            // zero, and the channel gives the direction.
            CoinFlowTrackData track = Singleton<S8Logger>.Instance.GetTrackDataWithCategory<CoinFlowTrackData>(CoinFlowTracker.CAT_COIN_FLOWS);
            // Nothing is sent when the logger has no track data for this category.
            if (track != null)
            {
                // Every field is overwritten before Send, so values from an earlier flow never
                // carry over.
                track.Channel = (isInflow) ? kChannelInflow : kChannelOutflow;
                track.Action  = action;
                track.ItemId = itemIds.Join(",");
                track.ItemId2 = itemIds2.Join(",");
                track.Name = name;
                track.Amount = amount;
                track.Coins = coins;
                track.Send();
            }
        }
    }
}
