using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Items;
using Belsavel.OrderEntityComponentSystem;
using System;

namespace Belsavel.Game
{
    /// A class to allow BusinessCellBehaviour to focus entirely on view interactions and gameplay, not log and maintain AppCellMessage.
    /// We should funnel all delivering and gameplay interactions through this class.
    public class BusinessModel : ICellBoardItemUpgradeDataSource, ICellBoardItemUpgradeDelegate
    {
        protected ICellMessage _cellMessage;
        
        public delegate void BusinessMasteryStarsIncreasedCallback(int starsGained, Cell cell);
        
        /// <summary>
        /// The empty default delegate lets this event be raised without a null check.
        /// </summary>
        public static event BusinessMasteryStarsIncreasedCallback OnBusinessMasteryStarsIncreased = delegate(int a, Cell b) {};

        public System.Action BusinessMastered;
        public System.Action BusinessOrderCompleted;

        public BusinessModel(ulong cellId)
        {
            // The model keeps a reference to the board's cell message, so its fields are read and
            // written there.
            _cellMessage = GameContextModel<BoardMessage, SharedBoard>.Instance.GetCellById(cellId);
        }

        AppCellMessage AppCellMessage
        {
            get { return (AppCellMessage)_cellMessage; }
        }

        public ulong CellId
        {
            get { return _cellMessage.BaseCell.cellId; }
        }

        public int BusinessSubcategory
        {
            get
            {
                var appItem = ItemFactory.LoadById<global::Belsavel.Game.Items.IAppItem>(_cellMessage.BaseCell.itemId);
                return appItem.SubCategory;
            }
        }

        public AppOrder ActiveOrder
        {
            get {
                // Only the hash is stored in the cell message; the order itself is looked up from
                // the order manager on each access.
                if (!string.IsNullOrEmpty(this.AppCellMessage.activeOrderHash))
                {
                    return S8SystemManager<AppOrderManager>.Instance.GetActiveOrder(this.AppCellMessage.activeOrderHash);
                }
                
                return null;
            }
            set
            {
                if (value != null)
                {
                    this.AppCellMessage.activeOrderHash = value.Hash;
                }
                else
                {
                    this.AppCellMessage.activeOrderHash = null;
                }
            }
        }

        public int NumberOfOrdersCompleted
        {
            get
            {
                return this.AppCellMessage.completedOrders;
            }
            
            private set
            {
                this.AppCellMessage.completedOrders = value;
            }
        }

        public int MasteryLevel
        {
            get { return this.AppCellMessage.GetMasteryLevel(); }
        }

        /// <summary>
        /// Calculate how many orders we can have before getting the next star, just for this star level.
        /// Used to quantify how many orders been fulfilled in this star level, so we can track progress.
        /// We only care about orders required for this mastery level to show a progress bar - not how many actual orders we need. That's why we deduct the right amount.
        /// </summary>
        public int OrdersFulfilledThisLevel
        {
            get
            {
                if (GameContextModel<AppConstantsMessage, Game.AppConstants>.Instance.OrderAmountForMasteryStarSchedule.ContainsKey(this.MasteryLevel))
                {
                    var ordersRequiredToMasteryLevelArrived = GameContextModel<AppConstantsMessage, Game.AppConstants>.Instance.OrderAmountForMasteryStarSchedule[this.MasteryLevel];
                    // Progress within the current level: e.g. 12 orders done with level 2 reached
                    // at 10 gives 2. Levels missing from the schedule count all orders.
                    return this.NumberOfOrdersCompleted - ordersRequiredToMasteryLevelArrived;
                }
                else
                {
                    return this.NumberOfOrdersCompleted;
                }
            }
        }
        
        public int OrdersRequiredThisLevel
        {
            // Orders needed to reach the next mastery level, not the total.
            get { return MasteryStarUtils.GetAdditionalOrdersForMasteryLevel(this.MasteryLevel + 1); }
        }

        public bool IsMastered
        {
            get { return this.AppCellMessage.IsMastered(); }
        }

        public int BuyMissingItemsCost
        {
            // Throws if there is no active order; callers must check first.
            get { return S8SystemManager<AppOrderManager>.Instance.GetPartialCompleteFavorCost(this.ActiveOrder.Hash); }
        }

        public int SpeedUpCost(long? time)
        {
            return S8SystemManager<AppOrderManager>.Instance.GetFavorCostToSpeedUpOrder(this.ActiveOrder.Hash, time);
        }
    
        public bool DeliverOrder()
        {
            // Is there a next tier of mastery star rewards?
            var nextMasteryRewardIsAvailable = this.NumberOfOrdersCompleted + 1 < MasteryStarUtils.GetMaxNumberOfOrdersFromMasteryStarsSchedule();
            
            var success = S8SystemManager<AppOrderManager>.Instance.CompleteOrder(this.ActiveOrder.Hash, this.CellId, false, false, nextMasteryRewardIsAvailable);
            if(success)
            {
                this.OnCompleteOrder();
            }
            return success;

        }

        public bool DeliverPartialOrder()
        {
            // Is there a next tier of mastery star rewards?
            var nextMasteryRewardIsAvailable = this.NumberOfOrdersCompleted + 1 < MasteryStarUtils.GetMaxNumberOfOrdersFromMasteryStarsSchedule();
            
            var success = S8SystemManager<AppOrderManager>.Instance.CompleteOrder(this.ActiveOrder.Hash, this.CellId, false, true, nextMasteryRewardIsAvailable);
            if(success)
            {
                this.OnCompleteOrder();
            }
            return success;
        }

        /// <summary>
        /// Discards the active order and starts the order refresh process.
        /// Returns false if this order is not discardable.
        /// </summary>
        public bool DiscardOrder()
        {
            // Discarding counts no order and fires no completion event, since OnCompleteOrder is
            // not called.
            return S8SystemManager<AppOrderManager>.Instance.CompleteOrder(this.ActiveOrder.Hash, this.CellId, true, false, true);
        }

        public bool SpeedUpOrder(long? time)
        {
            return S8SystemManager<AppOrderManager>.Instance.FertilizeCooldownOnOrder(this.ActiveOrder.Hash, this.CellId, time);
        }

        /// <summary>
        /// Returns true if the current active order has its requirements met.
        /// </summary>
        public bool CanDeliverOrder()
        {
            return this.ActiveOrder != null && this.ActiveOrder.CanDeliver() && !this.IsMastered;
        }

        /// <summary>
        /// Returns true if the current active order can be partially fulfilled.
        /// </summary>
        public bool CanDeliverPartialOrder()
        {
            return this.ActiveOrder != null && this.ActiveOrder.CanDeliverPartialOrder() && !this.IsMastered;
        }

        void OnCompleteOrder()
        {
            // Stars earned by this order
            int starsGained = this.StarsEarnedForOrder;
            
            // Increment order we completed
            NumberOfOrdersCompleted = NumberOfOrdersCompleted + 1;
            BusinessOrderCompleted();
            
            // Check if we met a mastered star and have some reward to give
            // This logic is a little messy, but essentially whenever a business gets enough orders to mean they got a star, give them a star.
            // Whether or not they have the required amount of orders for the next tier determines whether they are now mastered.
            // If they get an extra star while already mastered, starsGained > 0 and IsMastered == true, so we give an extra star on top of the mastered star.
            if (starsGained > 0)
            {
                var cell = CellRegistry.Instance.GetCellById(CellId);
                OnBusinessMasteryStarsIncreased(starsGained, cell);

                // IsMastered reads completedOrders, so check it only after NumberOfOrdersCompleted is updated.
                if (this.IsMastered)
                {
                    MasterBusiness();
                }
            }
        }
        
        /// <summary>
        /// Returns the number of mastery stars earned for fulfilling the active order.
        /// Should never return a negative number, but can be zero if the order is not mastered yet.
        /// </summary>
        public int StarsEarnedForOrder
        {
            get
            {
                var ordersBefore = this.NumberOfOrdersCompleted;
                var starsBefore = MasteryStarUtils.GetMasteryStarsForNumberOfOrdersFromMasteryStarsSchedule(ordersBefore);
                var starsAfter = MasteryStarUtils.GetMasteryStarsForNumberOfOrdersFromMasteryStarsSchedule(ordersBefore + 1);
                // Difference in stars between the current count and one more order; e.g.
                // thresholds at 5 and 10 give 1 only when going from 4 to 5 or 9 to 10.
                return starsAfter - starsBefore;
            }
        }

        private void MasterBusiness()
        {
            var cell = CellRegistry.Instance.GetCellById(_cellMessage.BaseCell.cellId);
            
            // Calls Mastered
            cell.Upgrade(this, this);
            
            // Raised after the upgrade call so listeners see the upgraded cell.
            BusinessMastered();
        }
        
        #region ICellBoardItemUpgradeDataSource

        public bool CanUpgrade(Cell cell)
        {
            return this.IsMastered;
        }

        public int UpgradedItemId(Cell cell)
        {
            // Throws if the item has no next-level item.
            var upgradedItem = (IItemIdInfo)ItemUpgradeManager.Instance.NextLevelItem(_cellMessage.BaseCell.itemId);
            return upgradedItem.ItemId;
        }

        #endregion

        #region ICellBoardItemUpgradeDelegate

        public void CellItemWillUpgrade(Cell cell)
        {
            
        }

        public void CellItemUpgraded(Cell cell)
        {
            
        }

        #endregion
    }
}
