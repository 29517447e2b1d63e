/*
 * Adds the app-specific layer over WorldEventManager. It reads the active event's model for
 * thresholds, rewards and display data. It buys event resources either as a fixed pack or as
 * exactly enough to reach the next threshold. It raises shared events when the user count changes
 * or a reward is granted. Reward screens wait until the event item's displayed count matches its
 * actual count. A per-feature, per-item cache answers whether an item should be badged for the
 * event, and it is cleared whenever the base class reports the event updated.
 */
using System;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Items;
using Belsavel.Game;
using Belsavel.Game.Items;
using Belsavel.Crafting;
using Belsavel.Currency;
using Belsavel.GlobalCraftQueue;
using Belsavel.WorldEvent;

namespace Belsavel.Game.WorldEvent
{
    public class AppWorldEventManager : WorldEventManager, IAppWorldEventManager
    {
        /// <summary>
        /// Static, so every instance shares these subscribers; another AppWorldEventManager swapped
        /// in through AppWorldEventManagerFactory raises to listeners that were added earlier.
        /// </summary>
        private static S8Event _onRewardReceived = new S8Event();
        private static S8Event _onUserCountChanged = new S8Event();

        private bool _isVisible       = false;
        /// <summary>
        /// Keyed first by feature key and then by item id, holding the computed badging answer for
        /// each pair.
        /// </summary>
        private Dictionary<string, Dictionary<int, bool>> _requiredCaches = new Dictionary<string, Dictionary<int, bool>>();

        public event Action OnRewardReceived
        {
            add { _onRewardReceived += value; }
            remove { _onRewardReceived -= value; }
        }

        public event Action OnUserCountChanged
        {
            add { _onUserCountChanged += value; }
            remove { _onUserCountChanged -= value; }
        }

        private AppWorldEventModel ActiveAppWorldEvent
        {
            get { return ActiveWorldEvent as AppWorldEventModel; }
        }

        private bool UserHasFinishedCurrentWorldEvent()
        {
            // TotalNeeded is the last threshold, so with thresholds [10, 25, 50] a user count of
            // 50 or more counts as finished.
            return CurrentProgress >= TotalNeeded;
        }

        public override bool IsWorldEventActive(int worldEventId)
        {
            if (!base.IsWorldEventActive(worldEventId))
            {
                return false;
            }
            // Keeps the event reported inactive once the user reaches the final threshold, even
            // while the base class still considers it running.
            return !UserHasFinishedCurrentWorldEvent();
        }

        public override bool BuyWorldEventResource(bool isBuyThreshold)
        {
            var activeAppWorldEvent = ActiveAppWorldEvent;
            if (activeAppWorldEvent == null)
            {
                return false;
            }

            var itemId      = activeAppWorldEvent.BaseWorldEvent.ItemId;
            var count       = 0;
            var favorCost   = 0;
            if (isBuyThreshold)
            {
                // With no next threshold there is nothing to buy toward, so the purchase is
                // refused.
                var nextThreshold = GetNextThreshold();
                if (!nextThreshold.HasValue)
                {
                    return false;
                }
                favorCost   = GetFavorCostToBuyResourceNeededToNextThreshold();
                count       = GetNumberOfResourceNeededToThreshold(nextThreshold.Value);
            }
            else
            {
                // A plain purchase uses the fixed pack size and favor cost from the event model.
                favorCost   = activeAppWorldEvent.ResourceBuyFavorCost;
                count       = activeAppWorldEvent.ResourceBuyCount;
            }
            // The base overload performs the purchase with the chosen item, count and cost, and
            // its result is returned unchanged.
            return BuyWorldEventResource(itemId, count, favorCost, isBuyThreshold);
        }

        protected override void IncrementWorldEventUserCount(int increment)
        {
            base.IncrementWorldEventUserCount(increment);
            // Fired after the base class has applied the increment.
            _onUserCountChanged.Invoke();
        }

        protected override void HandleGainCompletedReward(int completedRewardIndex)
        {
            var completedReward = Rewards[completedRewardIndex];
            // Only coin rewards are logged to coin flow, with the reward index and the event id as
            // context.
            if (CellBoardItemManager.Instance.GetCurrencyType(completedReward.ItemId) == CurrencyType.Coins)
            {
                int coins = completedReward.ItemQuantity;
                Belsavel.Game.CoinFlowTrackUtils.LogCoinflow(true, Belsavel.Game.CoinFlowTrackUtils.kActionWorldEventReward,
                    new List<int>() { completedRewardIndex }, 
                    new List<int>() { ActiveAppWorldEvent.BaseWorldEvent.Id }, 
                    string.Empty, 
                    0, coins);
            }

            // The observer runs the callback at once when the event item's displayed count already
            // equals its actual count. Otherwise it waits for the display to catch up, so the
            // reward screen and OnRewardReceived follow the displayed count.
            new DisplayValueObserver(() =>
            {
                var rewardViewController = new WorldEventRewardViewController(completedRewardIndex, this);
                WorldEventRewardViewController.Present(rewardViewController, Belsavel.UI.ViewPresentation.Background);
                _onRewardReceived.Invoke();
            });
        }

        protected override void HandleWorldEventUpdated()
        {
            // Badging answers depend on the active event's data, so they are dropped here and
            // recomputed lazily on the next query.
            _requiredCaches.Clear();
        }

        /// <summary>
        /// Defers a callback until the displayed and actual values for
        /// AppDisplayValueManager.kEventItemKey agree, and calls it at most once.
        /// </summary>
        private class DisplayValueObserver
        {
            private Action _callback;

            public DisplayValueObserver(Action callback)
            {
                _callback = callback;
                if (IsDisplayValueAdjusted())
                {
                    DisplayValueManager.RegisterOnValueChanged<int>(AppDisplayValueManager.kEventItemKey, OnDisplayValueChanged);
                }
                else
                {
                    _callback();
                }
            }

            /// <summary>
            /// The finalizer cannot run while registered; Cleanup here is only a safety net.
            /// </summary>
            ~DisplayValueObserver()
            {
                Cleanup();
            }

            private void Cleanup()
            {
                DisplayValueManager.UnregisterOnValueChanged<int>(AppDisplayValueManager.kEventItemKey, OnDisplayValueChanged);
            }

            private bool IsDisplayValueAdjusted()
            {
                var actualValue = DisplayValueManager.GetActualValue<int>(AppDisplayValueManager.kEventItemKey);
                var displayValue = DisplayValueManager.GetDisplayValue<int>(AppDisplayValueManager.kEventItemKey);
                return (actualValue != displayValue);
            }

            /// <summary>
            /// Notifications with adjusted false are ignored. Once the values match, the observer
            /// unregisters before calling back, so a later change notification cannot run the
            /// callback again.
            /// </summary>
            private void OnDisplayValueChanged(bool adjusted)
            {
                if (!adjusted)
                {
                    return;
                }
                if (!IsDisplayValueAdjusted())
                {
                    Cleanup();
                    _callback();
                }
            }
        }

        public bool BuyNextThreshold()
        {
            return BuyWorldEventResource(true);
        }

        public bool BuyResources()
        {
            return BuyWorldEventResource(false);
        }

        public bool IsActive
        {
            get { return (ActiveAppWorldEvent != null); }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }

        /// <summary>
        /// True only with an active event that still has a next threshold index.
        /// </summary>
        public bool CanCollectDoobers
        {
            get
            {
                if (!IsActive)
                {
                    return false;
                }
                return CurrentThresholdIndex.HasValue;
            }
        }

        /// <summary>
        /// This and the following data getters read ActiveAppWorldEvent without a null check, so
        /// they require IsActive to be true.
        /// </summary>
        public string HeaderImageName
        {
            get { return ActiveAppWorldEvent.BaseWorldEvent.HeaderImageName; }
        }

        public string BackgroundImageName
        {
            get { return ActiveAppWorldEvent.BaseWorldEvent.BackgroundImageName; }
        }

        public int ExtraResourceFavorCost
        {
            get { return ActiveAppWorldEvent.ResourceBuyFavorCost; }
        }

        public string SubHeaderText
        {
            get { return ActiveAppWorldEvent.BaseWorldEvent.SubHeaderText; }
        }

        public string InfoText
        {
            get { return ActiveAppWorldEvent.BaseWorldEvent.DescriptionText; }
        }

        public string HUDBackgroundImageName
        {
            get { return ActiveAppWorldEvent.HUDBackgroundImageName; }
        }

        public int CurrentProgress
        {
            get { return UserWorldEvent.UserCount; }
        }

        /// <summary>
        /// The last entry of UserThresholds is the final goal; thresholds [5, 20] give 20.
        /// </summary>
        public int TotalNeeded
        {
            get { return ActiveAppWorldEvent.BaseWorldEvent.UserThresholds.GetLast(); }
        }

        public string EventName
        {
            get { return ActiveAppWorldEvent.BaseWorldEvent.Name; }
        }

        public int? CurrentThreshold
        {
            get { return GetNextThreshold(); }
        }

        public int FavorCostToBuyNextThreshold
        {
            get { return GetFavorCostToBuyResourceNeededToNextThreshold(); }
        }

        public int ExtraResourceQuantity
        {
            get { return ActiveAppWorldEvent.ResourceBuyCount; }
        }

        public int EventItemId
        {
            get { return ActiveAppWorldEvent.BaseWorldEvent.ItemId; }
        }

        public int? CurrentThresholdIndex
        {
            get { return GetNextThresholdIndex(); }
        }

        /// <summary>
        /// Difference between the event's reward end time and now; it goes negative once that time
        /// has passed.
        /// </summary>
        public long TimeRemaining
        {
            get { return ActiveAppWorldEvent.BaseWorldEvent.EndRewardTime - TimeUtils.Now; }
        }

        public int[] Thresholds
        {
            get { return ActiveAppWorldEvent.BaseWorldEvent.UserThresholds; }
        }

        public WorldEventItemReward[] Rewards
        {
            get { return ActiveAppWorldEvent.BaseWorldEvent.UserRewards; }
        }

        public string BadgeImageName
        {
            get { return ActiveAppWorldEvent.BadgeImageName; }
        }

        /// <summary>
        /// Only the first reward with a matching item id decides. When isUnlock is set, that reward
        /// must also be an unlock reward; otherwise any match counts.
        /// </summary>
        public bool IsReward(int itemId, bool isUnlock)
        {
            if (IsActive)
            {
                foreach (var reward in Rewards)
                {
                    if (reward.ItemId == itemId)
                    {
                        if (isUnlock && !reward.IsUnlock)
                        {
                            return false;
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        public int? GetThresholdForRewardItemId(int itemId)
        {
            if (IsActive)
            {
                var rewards = Rewards;
                for (int i = 0; i < rewards.Length; ++i)
                {
                    var reward = rewards[i];
                    if (reward.ItemId == itemId)
                    {
                        // Rewards and Thresholds are read at the same index; with rewards [A, B,
                        // C] and thresholds [10, 25, 50], item B yields 25.
                        return Thresholds[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Checks the cache for the item itself unless onlyNestedCrafts is set. It then checks the
        /// products of each craft that uses the item as a part, one level deep only.
        /// </summary>
        public bool IsRequiredForWorldEventLoot(string featureKey, int itemId, bool onlyNestedCrafts = false)
        {
            // Badging applies only while a next threshold remains, the event is marked visible and
            // its model carries a badging map.
            if (!CanCollectDoobers || !IsVisible || (ActiveAppWorldEvent.BadgingMap == null))
            {
                return false;
            }

            if (!onlyNestedCrafts && GetRequiredForWorldEventFromCache(featureKey, itemId))
            {
                return true;
            }

            List<ICraftMessage> craftsRequiringItem = GameContextModel<CraftDictionaryMessage, CraftList>.Instance.GetCraftsRequiringPart(itemId);
            for (int i = 0; i < craftsRequiringItem.Count; i++)
            {
                if (GetRequiredForWorldEventFromCache(featureKey, craftsRequiringItem[i].BaseCraft.product.itemId))
                {
                    return true;
                }
            }

            return false;
        }

        private bool GetRequiredForWorldEventFromCache(string featureKey, int itemId)
        {
            // Cache entries are created on the first query for each feature key and item, and they
            // stay until HandleWorldEventUpdated clears them.
            if (!_requiredCaches.ContainsKey(featureKey))
            {
                _requiredCaches[featureKey] = new Dictionary<int, bool>();
            }

            var cache = _requiredCaches[featureKey];
            if (!cache.ContainsKey(itemId))
            {
                cache[itemId] = CalculateRequiredForWorldEventLoot(featureKey, itemId);
            }

            return cache[itemId];
        }

        private bool CalculateRequiredForWorldEventLoot(string featureKey, int itemId)
        {
            // Invalid items are never badged, and that false answer is cached like any other.
            IAppItem product = ItemFactory.LoadById<IAppItem>(itemId);
            if (!product.IsValid())
            {
                return false;
            }

            int productCategory = product.CellBoardItem.Category;
            int productSubCategory = product.CellBoardItem.SubCategory;

            List<ICraftMessage> craftsWithResult = null;

            if (product.IsCraft)
            {
                craftsWithResult = GameContextModel<CraftDictionaryMessage, CraftList>.Instance.GetCraftsWithResult(itemId);
            }

            // Only the first global craft queue that produces this item is used by the queue rules
            // below.
            IGlobalCraftQueueMessage gcq = GlobalCraftQueueManagerFactory.GetGlobalCraftQueueManager().GlobalCraftQueuesForProductItemId(itemId).GetFirst();

            var badgingMap = ActiveAppWorldEvent.BadgingMap;

            // A feature key missing from the badging map means no entry can match.
            if (!badgingMap.ContainsKey(featureKey))
            {
                return false;
            }

            // Entries are checked in order, and the first rule that matches any entry returns
            // true; false comes only after every entry fails all rules.
            foreach (AppWorldEventBadgingInfoMessage badgingInfoMessage in badgingMap[featureKey].data)
            {
                // Default reward
                if (badgingInfoMessage.Category == 0 &&
                    badgingInfoMessage.SubCategory == 0 &&
                    badgingInfoMessage.ItemId == 0 &&
                    badgingInfoMessage.SecondaryItemId == 0)
                {
                    // An entry whose four fields are all zero matches every valid item for this
                    // feature key.
                    return true;
                }

                // Specfic ItemId
                if (itemId == badgingInfoMessage.ItemId || itemId == badgingInfoMessage.SecondaryItemId)
                {
                    return true;
                }

                // Check specific category and sub category with item
                if (badgingInfoMessage.Category != 0 &&
                    productCategory == badgingInfoMessage.Category &&
                    (badgingInfoMessage.SubCategory == 0 ||
                     productSubCategory == badgingInfoMessage.SubCategory))
                {
                    // A zero SubCategory in the entry acts as a wildcard, so an entry with
                    // Category 3 and SubCategory 0 matches any product in category 3.
                    return true;
                }

                // Crafts: specific craft in badging info will match to any item requires that craft to produce the item.
                if (product.IsCraft && craftsWithResult != null)
                {
                    // Here SecondaryItemId is compared with the craft ids of crafts that produce
                    // this item, not with item ids.
                    for (int j = 0; j < craftsWithResult.Count; j++)
                    {
                        if (craftsWithResult[j].BaseCraft.craftId == badgingInfoMessage.SecondaryItemId)
                        {
                            return true;
                        }
                    }
                }

                // Specfic GCQ
                if (product.IsCraft && badgingInfoMessage.ItemId == gcq.BaseGlobalCraftQueue.id)
                {
                    return true;
                }

                // Check specific category and sub category with craft. Won't work with non crafts.
                if (product.IsCraft &&
                    badgingInfoMessage.Category != 0 &&
                    badgingInfoMessage.Category == gcq.BaseGlobalCraftQueue.category &&
                    (badgingInfoMessage.SubCategory == 0 ||
                     badgingInfoMessage.SubCategory == gcq.BaseGlobalCraftQueue.subcategory))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
