/*
 * Reads and changes city hall state kept in shared game-context models: the current and next
 * level, upgrade timing and speed-up cost, and revenue built up since the last collection. An
 * upgrade starts in UpgradeStart, reached through UpgradeBuilding, which sets the Upgrading status
 * and spends coins. UpgradeSpedUp can then set SpedUp and spend fertilize, and UpgradeCompleted
 * returns the status to Normal and raises the level. Each of these transitions queues a change
 * event message and sets or clears the cell's needsTap flag. CityHallLevelList wraps the level
 * dictionary and returns null for unknown level ids.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.Items;
using Belsavel.CellBoard;
using Belsavel.Events;

namespace Belsavel.Game
{
    public class CityHallModel : ICellBoardItemUpgradeDataSource
    {
        /// <summary>
        /// Id of the board cell this model acts on. UpgradeBuilding looks it up through the cell
        /// registry.
        /// </summary>
        private ulong _cellId = 0;

        /// <summary>
        /// Built from the item id at construction and read only by UpgradedItemId.
        /// </summary>
        private ItemUpgradeModel _upgradeModel;
        public CityHallModel(int itemId, ulong cellId)
        {
            SetupModel(itemId, cellId);
        }

        public bool HasUpgrade
        {
            get
            {
                // NextLevel is -1 when no entry exists above the current level, so this is false
                // at the top level.
                return NextLevel > 0;
            }
        }

        public int CurrentLevel
        {
            get
            {
                return GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.CityHallLevel;
            }
        }

        public long UpgradeRemainingTime
        {
            get
            {
                UserGlobalCityHallInfoMessage cityHallInfo = GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.UserGlobalCityHallInfo;
                if (cityHallInfo.upgradeStatus == AppServerConstants.CityHallStatus.Normal)
                    return 0;

                // Timing uses the next level's entry because CurrentLevel rises only when the
                // upgrade completes.
                CityHallLevelMessage cityHallLevel = GameContextModel<CityHallLevelDictionaryMessage, CityHallLevelList>.Instance.LoadLevelInfoById(NextLevel);
                long finishedTime = cityHallInfo.upgradeStartTime + cityHallLevel.buildMaturity;
                long remainingTime = finishedTime - TimeUtils.Now;

                // Example: start 1000, maturity 600, now 1300 gives 300. Now 1700 gives -100,
                // which is clamped to 0. A start time later than now is capped at the full
                // maturity of 600.
                return MathUtils.Clamp<long>(remainingTime, 0, cityHallLevel.buildMaturity);
            }
        }

        public int UpgradeFertilizeCost
        {
            get
            {
                CityHallLevelMessage cityHallLevel = GameContextModel<CityHallLevelDictionaryMessage, CityHallLevelList>.Instance.LoadLevelInfoById(NextLevel);

                // The level's full speed-up cost is prorated by the remaining time, which is
                // passed truncated to int. Once the remaining time reaches 0, the cost follows the
                // converter's rule for zero time.
                return CurrencyConverterFactory.GetConverter().ProratedFertilizeCost(cityHallLevel.buildMaturity, cityHallLevel.buildSpeedUpCost, (int)UpgradeRemainingTime, 1);
            }
        }

        public int UpgradeStatus
        {
            get
            {
                return GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.UserGlobalCityHallInfo.upgradeStatus;
            }
        }

        public bool isUpgradeInProgress()
        {
            return GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.UserGlobalCityHallInfo.upgradeStatus == AppServerConstants.CityHallStatus.Upgrading;
        }

        public bool CanCollectRevenue(long timestamp)
        {
            UserGlobalCityHallInfoMessage cityHallInfo = GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.UserGlobalCityHallInfo;
            // Collection needs both the minimum accumulation time since the last collection and a
            // positive computed revenue. GetRevenue runs only after the time check passes.
            long timeDiff = timestamp - cityHallInfo.lastRevenueCollectionTime;
            if (timeDiff < GameContextModel<AppConstantsMessage, AppConstants>.Instance.MinRevenueAccumulationTime)
                return false;

            return GetRevenue(timestamp) > 0;
        }

        public long GetRevenue(long timestamp, bool isDailyRevenue = false)
        {
            int revenuePerTile = GameContextModel<AppConstantsMessage, AppConstants>.Instance.RevenuePerTile;
            int dailyRevenueBase = GameContextModel<AppConstantsMessage, AppConstants>.Instance.DailyRevenueBase;
            int businessContainerRevenueAmount = GameContextModel<ItemSummariesMessage, AppItemSummaries>.Instance.BusinessContainerRevenueAmount.TotalValue;
            int masteredBusinessesTileCount = GameContextModel<ItemSummariesMessage, AppItemSummaries>.Instance.MasteredBusinessesTileCount.TotalValue;
            long maxRevenueAccumulationTime = GameContextModel<AppConstantsMessage, AppConstants>.Instance.MaxRevenueAccumulationTime;

            UserGlobalCityHallInfoMessage cityHallInfo = GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.UserGlobalCityHallInfo;
            long timeDiff = timestamp - cityHallInfo.lastRevenueCollectionTime;
            // Daily revenue skips the time scaling and pays the full amount regardless of elapsed
            // time.
            float timeMultiplier = 1;
            if (!isDailyRevenue)
            {
                // This is the fraction of the maximum accumulation time that has elapsed, clamped
                // to the range 0 to 1, so revenue stops growing once the maximum time has passed.
                timeMultiplier = MathUtils.Clamp<float>((float)timeDiff / (float)maxRevenueAccumulationTime, 0, 1);
            }

            // Example: 10 per tile, 5 mastered tiles, base 20 and container amount 30 give a full
            // amount of 100. Half the maximum time gives 50, and a multiplier of 0.505 gives 50.5,
            // which CeilToInt rounds up to 51.
            return Mathf.CeilToInt(timeMultiplier * ((float)revenuePerTile * (float)masteredBusinessesTileCount + dailyRevenueBase + businessContainerRevenueAmount));
        }

        public long TimeUntilRevenueMaxed()
        {
            UserGlobalCityHallInfoMessage cityHallInfo = GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.UserGlobalCityHallInfo;
            // This is the time until the multiplier in GetRevenue reaches 1. Example: last
            // collection 1000, maximum 3600, now 2000 gives 2600. It reports 0 once that point has
            // passed.
            long targetTime = cityHallInfo.lastRevenueCollectionTime + GameContextModel<AppConstantsMessage, AppConstants>.Instance.MaxRevenueAccumulationTime - TimeUtils.Now;

            return (targetTime < 0) ? 0 : targetTime;
        }

        private void SetupModel(int itemId, ulong cellId)
        {
            _cellId = cellId;
            _upgradeModel = new ItemUpgradeModel(itemId);
        }


        public bool CanUpgrade(Cell cell)
        {

            // Runs in this order: a next level exists, coins cover its cost, mastery stars and
            // population meet the level's requirements, and no upgrade is in progress.
            if (NextLevel <= 0)
                return false;

            CityHallLevelMessage cityHallLevel = GameContextModel<CityHallLevelDictionaryMessage, CityHallLevelList>.Instance.LoadLevelInfoById(NextLevel);

            if (!CurrencyManager.Instance.CheckIfUserCanAfford(cityHallLevel.upgradeCoinCost, Currency.CurrencyType.COIN))
                return false;

            if (GameContextModel<ItemSummariesMessage, AppItemSummaries>.Instance.MasteryStars.TotalValue < cityHallLevel.requiredMasteryStars)
                return false;

            if (GameContextModel<ItemSummariesMessage, AppItemSummaries>.Instance.Population.TotalValue < cityHallLevel.requiredPopulation)
                return false;

            UserGlobalCityHallInfoMessage cityHallInfo = GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.UserGlobalCityHallInfo;
            return cityHallInfo.upgradeStatus == AppServerConstants.CityHallStatus.Normal;
        }

        public int UpgradedItemId(Cell cell)
        {
            // Uses the upgrade model built in the constructor.
            return ((IItemIdInfo)_upgradeModel.UpgradedItem).ItemId;
        }

        public int NextLevel
        {
            get
            {
                int nextLevel = CurrentLevel + 1;

                // Example: with levels 1 to 5 defined, level 4 gives 5 and level 5 gives -1.
                if (!GameContextModel<CityHallLevelDictionaryMessage, CityHallLevelList>.Instance.ContainsKey(nextLevel))
                    nextLevel = -1;

                return nextLevel;
            }
        }

        public bool UpgradeBuilding()
        {
            Cell cell = CellRegistry.Instance.GetCellById(_cellId);
            // The cell is looked up fresh on each call from the stored id.
            if (!CanUpgrade(cell))
                return false;

            // Status, spending and the change event are all applied before the UpgradeItemEvent
            // broadcast, so listeners already see the Upgrading state.
            UpgradeStart(TimeUtils.Now, cell);
            EventManager.Broadcast(new UpgradeItemEvent(cell.ItemId));
            return true;
        }

        public bool IsUpgradeRequirementMet(int toLevel, bool checkCoinCost)
        {
            // Unlike CanUpgrade, this checks any target level, makes the coin check optional, and
            // ignores whether an upgrade is already in progress.
            CityHallLevelMessage cityHallLevel = GameContextModel<CityHallLevelDictionaryMessage, CityHallLevelList>.Instance.LoadLevelInfoById(toLevel);

            if (checkCoinCost  && (!CurrencyManager.Instance.CheckIfUserCanAfford(cityHallLevel.upgradeCoinCost, Currency.CurrencyType.COIN)))
                return false;

            if (GameContextModel<ItemSummariesMessage, AppItemSummaries>.Instance.Population.TotalValue < cityHallLevel.requiredPopulation)
                return false;

            if (GameContextModel<ItemSummariesMessage, AppItemSummaries>.Instance.MasteryStars.TotalValue < cityHallLevel.requiredMasteryStars)
                return false;

            return true;
        }

        public bool CanSpeedUpUpgrade(long now)
        {
            if (NextLevel <= 0)
                return false;

            CityHallLevelMessage cityHallLevel = GameContextModel<CityHallLevelDictionaryMessage, CityHallLevelList>.Instance.LoadLevelInfoById(NextLevel);

            if (!CurrencyManager.Instance.CheckIfUserCanAfford(UpgradeFertilizeCost, Currency.CurrencyType.FERTILIZE))
                return false;

            UserGlobalCityHallInfoMessage cityHallInfo = GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.UserGlobalCityHallInfo;
            // A speed-up is allowed only while the status is Upgrading and the build time has not
            // yet elapsed at the given time.
            if (cityHallInfo.upgradeStatus != AppServerConstants.CityHallStatus.Upgrading || (cityHallInfo.upgradeStartTime + cityHallLevel.buildMaturity <= now))
                return false;

            return true;
        }

        public bool CanCompleteUpgrade(long now)
        {
            return GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.IsCityHallReadyToComplete(now);
        }

        public void UpgradeStart(long now, Cell cell)
        {
            UserGlobalCityHallInfoMessage cityHallInfo = GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.UserGlobalCityHallInfo;
            // Writes directly into the shared user info and does no checks of its own.
            // UpgradeBuilding runs CanUpgrade before calling this.
            cityHallInfo.upgradeStartTime = now;
            cityHallInfo.upgradeStatus = AppServerConstants.CityHallStatus.Upgrading;

            // Read while CurrentLevel is still unchanged, so this is the entry for the level being
            // built.
            CityHallLevelMessage cityHallLevel = GameContextModel<CityHallLevelDictionaryMessage, CityHallLevelList>.Instance.LoadLevelInfoById(NextLevel);
            CurrencyManager.Instance.SpendCurrency(cityHallLevel.upgradeCoinCost, Currency.CurrencyType.COIN);

            int amount = cityHallLevel.upgradeCoinCost;
            CoinFlowTrackUtils.LogCoinflow(false, CoinFlowTrackUtils.kActionCityHallLevelUp, null, null, string.Empty, 0, amount);

            ChangeEvents.CityHallUpgradeStartChangeEventMessage msg = new ChangeEvents.CityHallUpgradeStartChangeEventMessage(cell.CellId, cityHallLevel.upgradeCoinCost);
            Core.ChangeEvents.ChangeEventController.Instance.AddChangeEvent(msg);

            AppCellMessage cellInfo = (AppCellMessage)((AppCell)cell).CellInfo;
            // needsTap is set here and in UpgradeSpedUp, and cleared in UpgradeCompleted.
            cellInfo.needsTap = true;

            EventManager.Broadcast(new SpendCoinsOnItemQuestEvent(cityHallLevel.upgradeCoinCost, cell.ItemId));
        }

        public void UpgradeSpedUp(long now, Cell cell)
        {
            if (!CanSpeedUpUpgrade(now))
                return;
            UserGlobalCityHallInfoMessage cityHallInfo = GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.UserGlobalCityHallInfo;
            // The status changes first. UpgradeFertilizeCost is then read again for the spend and
            // again for the event, each time from the current clock.
            cityHallInfo.upgradeStatus = AppServerConstants.CityHallStatus.SpedUp;

            CurrencyManager.Instance.SpendCurrency(UpgradeFertilizeCost, Currency.CurrencyType.FERTILIZE);

            ChangeEvents.CityHallUpgradeSpeedUpChangeEventMessage msg = new ChangeEvents.CityHallUpgradeSpeedUpChangeEventMessage(cell.CellId, UpgradeFertilizeCost);
            Core.ChangeEvents.ChangeEventController.Instance.AddChangeEvent(msg);

            AppCellMessage cellInfo = (AppCellMessage)((AppCell)cell).CellInfo;
            cellInfo.needsTap = true;
        }

        public void UpgradeCompleted(long now, Cell cell)
        {
            // Readiness is decided by the user info model rather than by this class's timing
            // properties.
            if (!CanCompleteUpgrade(now))
                return;

            UserGlobalCityHallInfoMessage cityHallInfo = GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.UserGlobalCityHallInfo;
            cityHallInfo.upgradeStatus = AppServerConstants.CityHallStatus.Normal;

            ChangeEvents.CityHallUpgradeCompleteChangeEventMessage msg = new ChangeEvents.CityHallUpgradeCompleteChangeEventMessage(cell.CellId);
            Core.ChangeEvents.ChangeEventController.Instance.AddChangeEvent(msg);

            // The level rises only here, which moves NextLevel forward. The general user level is
            // then set to match the new city hall level.
            GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.CityHallLevel++;
            GameContextModel<Core.GameContext.IUserInfoMessage, Core.UserInfo>.Instance.Level = GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.CityHallLevel;

            AppCellMessage cellInfo = (AppCellMessage)((AppCell)cell).CellInfo;
            cellInfo.needsTap = false;

            // Broadcast last, after the status, level and cell flag have been updated.
            EventManager.BroadcastEvent(new CityHallLevelUpEvent());
        }
    }

    public class CityHallLevelList : GameContextModel<CityHallLevelDictionaryMessage, CityHallLevelList>
    {
        public CityHallLevelList()
        {
        }
        public CityHallLevelMessage this[int levelId]
        {
            // No key check here. LoadLevelInfoById checks ContainsKey first and returns null for
            // unknown ids.
            get { return (CityHallLevelMessage)Data.data[levelId]; }
        }

        public bool ContainsKey(int levelId)
        {
            return Data.data.ContainsKey(levelId);
        }

        public CityHallLevelMessage LoadLevelInfoById(int levelId)
        {
            if (!Data.data.ContainsKey(levelId))
                return null;

            return this[levelId];
        }
    }
}
