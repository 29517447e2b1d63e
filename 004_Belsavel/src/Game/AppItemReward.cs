/*
 * Makes an item reward take its display data from the app item definition, which ItemFactory loads
 * by ItemId. Each display method does its own lookup, so nothing is cached between calls.
 */
using Belsavel.Game.Items;
using Belsavel.Items;
using Belsavel.Rewards;

namespace Belsavel.Game
{
    public class AppItemReward : ItemReward
    {
        /// <summary>
        /// Shorthand for a reward of one unit of the item, with the apply and storage-capacity
        /// flags left at their true defaults.
        /// </summary>
        public AppItemReward(int itemId) : this(itemId, 1)
        {
        }

        public AppItemReward(int itemId, int quantity, bool applyItemReward = true, bool checkStorageCapacity = true)  : base(itemId, quantity, applyItemReward, checkStorageCapacity)
        {
        }
       
        public override string DisplayPrefabName()
        {
            IAppItem appItem = ItemFactory.LoadById<IAppItem>(ItemId);
            return appItem.UIImagePrefabName;
        }

        public override string DisplayText()
        {
            IAppItem appItem = ItemFactory.LoadById<IAppItem>(ItemId);

            // The text is the count, a space, then the item name, so 3 of an item named Wood reads
            // "3 Wood".
            return string.Format("{0} {1}", Count(), appItem.Item.Name);
        }

        public override string DisplayValueKey()
        {
            IAppItem appItem = ItemFactory.LoadById<IAppItem>(ItemId);
            // The checks run in this order. Invalid items and board items get an empty key.
            // Permits are keyed by sub-category. World event rewards use the event key before any
            // storage-type lookup. All other items are keyed by storage type.
            if (appItem.IsValid() == false)
            {
                return string.Empty;
            }

            if (appItem.IsBoardItem)
            {
                return string.Empty;
            }

            if (appItem.IsPermit)
            {
                return AppDisplayValueManager.GetKeyForPermit(appItem.CellBoardItem.SubCategory);
            }

            if (this.IsWorldEventReward())
            {
                return AppDisplayValueManager.kEventItemKey;
            }

            return AppDisplayValueManager.GetKeyForStorageType(appItem.CellBoardItem.StorageType);
        }
    }
}
