/*
 * Registers a set of integer display values under string keys when the type is first used, and
 * offers helpers to read and watch them. Each value is built from four delegates: a reader that
 * fetches the current number on every read, a summing combiner, and a subscribe/unsubscribe pair
 * for the event that signals a change. The static constructor fills the key fields before running
 * the six Register methods, so every registration finds its key. Public helpers map permits and
 * storage types to keys, total the permit values, and attach one callback to every permit key.
 */
using Belsavel.Core;
using Belsavel.Game.WorldEvent;
using Belsavel.CellBoard;
using Belsavel.Currency;
using Belsavel.Items;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.Game
{
    public class AppDisplayValueManager : DisplayValueManager
    {
        static AppDisplayValueManager()
        {
            // The ticket key is derived from the configured reward currency id, so it follows that
            // setting instead of being a fixed string.
            kBoardwalkTicketsKey = GetKeyForCurrencyId(GameContextModel<AppConstantsMessage, AppConstants>.Instance.TimedOrderSetRewardCurrencyId);
            kMasteryStarsKey = "MasteryStars";
            kMaterialStorageKey = "MaterialStorage";
            kBaseGoodsStorageKey = "BaseGoodsStorage";
            kEventItemKey = "EventItem";

            // Each Register method reads its key field, so these calls must come after the
            // assignments above; run earlier, they would register under null keys.
            RegisterBoardwalkTickets();
            RegisterMasteryStars();
            RegisterMaterialStorage();
            RegisterBaseGoodsStorage();
            RegisterAllPermits();
            RegisterEventItem();
        }

        private static void RegisterBoardwalkTickets()
        {
            // The amount is read fresh and cast to int on each read, and the change event is
            // subscribed without any filter on currency id.
            IDisplayValue<int> boardwalkDisplayValue = new DisplayValue<int>(
                delegate { return (int)Belsavel.Currency.CurrencyManager.Instance.GetUserCurrency(GameContextModel<AppConstantsMessage, AppConstants>.Instance.TimedOrderSetRewardCurrencyId).Amount; },
                delegate(int left, int right) { return left + right; },
                delegate(Action action) { Belsavel.Currency.CurrencyManager.UserCurrencyChanged += action; },
                delegate(Action action) { Belsavel.Currency.CurrencyManager.UserCurrencyChanged -= action; }
            );
            RegisterIDisplayValue(kBoardwalkTicketsKey, boardwalkDisplayValue);
        }

        private static void RegisterMasteryStars()
        {
            IDisplayValue<int> masteryStarsDisplayValue = new DisplayValue<int>(
                delegate { return GameContextModel<ItemSummariesMessage, AppItemSummaries>.Instance.MasteryStars.TotalValue; },
                delegate(int left, int right) { return left + right; },
                delegate(Action action) { AppItemSummaries.OnMasteryStarsChanged += action; },
                delegate(Action action) { AppItemSummaries.OnMasteryStarsChanged -= action; }
            );
            RegisterIDisplayValue(kMasteryStarsKey, masteryStarsDisplayValue);
        }

        private static void RegisterMaterialStorage()
        {
            // The storage building is looked up on each read, so none need stand on the board yet.
            IDisplayValue<int> materialStorageDisplayValue = new DisplayValue<int>(
                delegate {
                    // A missing default storage building makes GetStoredCount return 0 instead of
                    // failing.
                    return GetStoredCount(AppStorageCellBehaviour.GetDefaultCellBehaviour()); },
                delegate(int left, int right) { return left + right; },
                delegate(Action action) { BoardStorageManager.OnStorageChanged += action; },
                delegate(Action action) { BoardStorageManager.OnStorageChanged -= action; }
            );
            RegisterIDisplayValue(kMaterialStorageKey, materialStorageDisplayValue);
        }

        private static void RegisterBaseGoodsStorage()
        {
            IDisplayValue<int> baseGoodsStorageDisplayValue = new DisplayValue<int>(
                delegate {
                    // This mirrors the material storage value but reads the raw goods building,
                    // and it listens to the same storage-changed event.
                    return GetStoredCount(RawGoodsStorageCellBehaviour.GetDefaultCellBehaviour());
                },
                delegate(int left, int right) { return left + right; },
                delegate(Action action) { BoardStorageManager.OnStorageChanged += action; },
                delegate(Action action) { BoardStorageManager.OnStorageChanged -= action; }
            );
            RegisterIDisplayValue(kBaseGoodsStorageKey, baseGoodsStorageDisplayValue);
        }

        /// <summary>
        /// The items in the building's storage; none without a building.
        /// </summary>
        private static int GetStoredCount(StorageCellBehaviour storage)
        {
            return storage == null ? 0 : BoardStorageManager.Instance.GetCurrentTotalItemCountForType(storage.StorageType);
        }

        private static void RegisterAllPermits()
        {
            // The permit list is read only once, during static initialisation, so this loop
            // registers no permits that are added later.
            var permitsList = PermitManager.Instance.GetAllPermits();
            for (int i = 0; i < permitsList.Count; ++i)
            {
                var permit = permitsList[i];
                // Copying the subcategory into a loop-local variable gives each closure its own
                // value; a new variable is created on every iteration.
                var subcategory = permit.SubCategory;
                // Permit counts are refreshed on the board storage change event, not on a
                // permit-specific one.
                IDisplayValue<int> permitDisplayValue = new DisplayValue<int>(
                    delegate {
                        return PermitManager.Instance.GetPermitOwnedCountForSubCategory(subcategory); },
                    delegate(int left, int right) { return left + right; },
                    delegate(Action action) { BoardStorageManager.OnStorageChanged += action; },
                    delegate(Action action) { BoardStorageManager.OnStorageChanged -= action; }
                );
                // The key depends only on the subcategory, so two permits with the same
                // subcategory register under the same key.
                RegisterIDisplayValue(GetKeyForPermit(permit), permitDisplayValue);
            }
        }

        private static void RegisterEventItem()
        {
            IDisplayValue<int> eventItemDisplayValue = new DisplayValue<int>(
                delegate { var worldEventManager = AppWorldEventManagerFactory.GetAppWorldEventManager();
                    return worldEventManager.CurrentProgress; },
                delegate(int left, int right) { return left + right; },
                delegate(Action action) { AppWorldEventManagerFactory.GetAppWorldEventManager().OnUserCountChanged += action; },
                delegate(Action action) { AppWorldEventManagerFactory.GetAppWorldEventManager().OnUserCountChanged -= action; }
            );
            RegisterIDisplayValue(kEventItemKey, eventItemDisplayValue);
        }

        /// <summary>
        /// Sums the permit display values, counting each subcategory once because all permits in a
        /// subcategory share one key. For example, permits with subcategories 3, 3 and 5 add the
        /// values of PermitId3Key and PermitId5Key exactly once each.
        /// </summary>
        public static int GetTotalPermitCountDisplayValue()
        {
            var value = 0;
            var countedSubCategories = new HashSet<int>();
            var permits = PermitManager.Instance.GetAllPermits();
            for (int i = 0; i < permits.Count; ++i)
            {
                var permit = permits[i];
                // HashSet.Add returns false for a subcategory already seen, which skips its
                // repeat.
                if (countedSubCategories.Add(permit.SubCategory))
                    value += DisplayValueManager.GetDisplayValue<int>(GetKeyForPermit(permit));
            }
            return value;
        }

        /// <summary>
        /// Attaches the callback once per permit in the list, so a subcategory shared by two
        /// permits gets the callback twice on its key.
        /// </summary>
        public static void RegisterOnPermitValueChanged(Action<bool> callback)
        {
            var permits = PermitManager.Instance.GetAllPermits();
            for (int i = 0; i < permits.Count; ++i)
            {
                var permit = permits[i];
                RegisterOnValueChanged<int>(GetKeyForPermit(permit), callback);
            }
        }

        /// <summary>
        /// Walks the same permit list as RegisterOnPermitValueChanged, so each registration made
        /// there is detached here, provided the list has not changed in between.
        /// </summary>
        public static void UnregisterOnPermitValueChanged(Action<bool> callback)
        {
            var permits = PermitManager.Instance.GetAllPermits();
            for (int i = 0; i < permits.Count; ++i)
            {
                var permit = permits[i];
                UnregisterOnValueChanged<int>(GetKeyForPermit(permit), callback);
            }
        }

        /// <summary>
        /// Returns string.Empty when no storage cell exists for the type, or when the cell's item
        /// is neither a material nor a raw good.
        /// </summary>
        public static string GetKeyForStorageType(int storageType)
        {
            var storage = BoardStorageManager.Instance.GetStorageCellForType(storageType);
            if (storage == null)
                return string.Empty;
            // Which key is chosen depends on the subcategory of the item placed on the storage
            // cell.
            if (storage.Cell.item.SubCategory == (int)AppBoardItem.ItemType.Material)
                return kMaterialStorageKey;
            else if (storage.Cell.item.SubCategory == (int)AppBoardItem.ItemType.RawGood)
                return kBaseGoodsStorageKey;
            return string.Empty;
        }

        public static string GetKeyForPermit(Permit permit)
        {
            return GetKeyForPermit(permit.SubCategory);
        }
        /// <summary>
        /// Builds the key from the subcategory alone; for example, subcategory 7 gives
        /// "PermitId7Key".
        /// </summary>
        public static string GetKeyForPermit(int subcategory)
        {
            return string.Format("PermitId{0}Key", subcategory);
        }

        /// <summary>
        /// These public static fields are assigned in the static constructor and read by the
        /// Register methods and the key helpers.
        /// </summary>
        public static string kBoardwalkTicketsKey;
        public static string kMasteryStarsKey;
        public static string kMaterialStorageKey;
        public static string kBaseGoodsStorageKey;
        public static string kEventItemKey;
        /// <summary>
        /// All members are static, and the private constructor stops instances from being created.
        /// </summary>
        private AppDisplayValueManager() { }
    }
} // namespace Belsavel.Game
