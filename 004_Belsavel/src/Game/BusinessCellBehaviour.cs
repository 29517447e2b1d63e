/*
 * Drives one business building through its order lifecycle by mirroring state held in
 * BusinessModel and AppOrderManager into a call-to-action indicator, camera-centering selection
 * and contextual views. Start builds the model from the cell id, hooks model and cell events, then
 * calls Setup. Setup picks a path: unmastered businesses register as order action delegates,
 * listen for storage and world-event reward changes and compute their order state, while mastered
 * ones unregister and join the city hall revenue transforms. Every state change goes through
 * CurrentOrderState, whether it comes from the IOrderActionDelegate callbacks, from
 * RefreshOrderState timing against the order's ReadyTime, or from CheckRequirementsMet. OnDestroy
 * reverses what Start and Setup attached.
 */
using Belsavel.Actions;
using Belsavel.Audio;
using Belsavel.Core;
using Belsavel.CellBoard;
using Belsavel.Items;
using Belsavel.OrderEntityComponentSystem;
using Belsavel.Game.WorldEvent;
using System;
using System.Collections;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// Guarantees a Cell component on the object; the AppCell property looks it up as AppCell via
    /// GetComponent.
    /// </summary>
    [RequireComponent(typeof(Cell))]
    [RoadConnectionDependency(true)]
    public class BusinessCellBehaviour : MonoBehaviour, IOrderActionDelegate
    {
        /// <summary>
        /// The current state of the whole order system relative to this building
        /// </summary>
        public enum BusinessOrderState
        {
            /// <summary>
            /// Building has no active order
            /// </summary>
            BusinessOrderNoOrder, 
            /// <summary>
            /// Building has order that is ready to be fulfilled
            /// </summary>
            BusinessOrderActive,
            /// <summary>
            /// Building has order with requirements met that can be delivered
            /// </summary>
            BusinessOrderReadyToDeliver,
            /// <summary>
            /// Building has a recently completed order that is on cooldown. Waiting for new order.
            /// </summary>
            BusinessOrderRefreshing,
        }

        /// <summary>
        /// Action key given to AudioController.PlaySFXForAction when mastery is reached.
        /// </summary>
        const string kBusinessMasteredAudioAction = "businessMastered";
        /// <summary>
        /// Created in Start from CellId, so the forwarding properties and delivery methods below
        /// need Start to have run.
        /// </summary>
        BusinessModel _businessModel;

        /// <summary>
        /// Used to center camera on this cell when selected
        /// </summary>
        PerformActionOnSelectedBehaviour _selectedBehaviour;
        /// <summary>
        /// Starts at BusinessOrderNoOrder, the enum's default value.
        /// </summary>
        BusinessOrderState _orderState;
        public BusinessOrderState CurrentOrderState 
        {
            get { return _orderState; }
            private set
            {
                // Every state change goes through this setter so the call-to-action indicator
                // and an open slider stay in step; before Start creates it, the CTA refresh is skipped.
                _orderState = value;

                // Refresh CTA
                if (_cta != null)
                {
                    RefreshCTA();
                }
                // Raised on every assignment, even when the new value equals the old one.
                OrderStateChanged();
            }
        }

        /// <summary>
        /// Raised on each setting of the order state (the order, its readiness or storage changed).
        /// </summary>
        public event Action OrderStateChanged = delegate { };
        
        /// <summary>
        /// Fractions of the screen size giving the point where an unmastered cell is centered; on a
        /// 1920x1080 screen the default (0.5, 0.63) yields (960, 680.4).
        /// </summary>
        [SerializeField]
        Vector2 unmasteredSelectionScreenRatio = new Vector2(0.5f, 0.63f);
        
        /// <summary>
        /// Null until Start adds it, which is why the state setter checks it before refreshing.
        /// </summary>
        CTADraggableBehaviour _cta;

        /// <summary>
        /// Filled lazily by the AppCell property.
        /// </summary>
        AppCell _appCellRef;

        /// <summary>
        /// Static event raised with this behaviour once the business reaches mastery.
        /// </summary>
        public static S8Event<BusinessCellBehaviour> BusinessMastered = new S8Event<BusinessCellBehaviour>();
        
        void Start()
        {
            // The model must exist before Setup, which reads IsMastered, and the CTA must exist
            // before Setup so the state it sets is reflected in the indicator.
            _businessModel = new BusinessModel(this.CellId);
            _businessModel.BusinessMastered += HandleBusinessMastered;
            _businessModel.BusinessOrderCompleted += HandleBusinessOrderCompleted;
            _cta = this.gameObject.AddComponent<CTADraggableBehaviour>();

            // Each item refresh reruns Setup, so the cell can switch between the mastered and
            // unmastered paths without being recreated.
            this.AppCell.CellItemRefreshed += HandleCellItemRefreshed;
            Setup();

            // While the item is still loading, the CTA container refresh waits for CellItemLoaded;
            // otherwise it runs at once.
            if (this.AppCell.item.IsLoadingItem)
            {
                this.AppCell.CellItemLoaded += HandleCellItemLoaded;
            }
            else
            {
                HandleCellItemLoaded(this.AppCell);
            }
        }

        /// <summary>
        /// Removes both view kinds, since either could have been installed by the last Setup.
        /// </summary>
        void RemoveContextualCellBehavior()
        {
            ContextualCellBehaviour.RemoveContextualCellBehaviour<MasteredBusinessViewController>(this);
            ContextualCellBehaviour.RemoveContextualCellBehaviour<OrderBoardViewController>(this);
        }

        void OnDestroy()
        {
            // Clean up
            Destroy(_cta);
            _cta = null;

            Destroy(_selectedBehaviour);
            _selectedBehaviour = null;

            // Runs the same unsubscription whichever Setup path ran last.
            _businessModel.BusinessMastered -= HandleBusinessMastered;
            RemoveContextualCellBehavior();
            _businessModel.BusinessOrderCompleted -= HandleBusinessOrderCompleted;
            S8SystemManager<AppOrderManager>.Instance.UnregisterOrderActionDelegate(this);
            BoardStorageManager.OnStorageChanged -= HandleOnStorageChanged;
            AppWorldEventManagerFactory.GetAppWorldEventManager().OnRewardReceived -= HandleWorldEventRewardReceived;
            this.AppCell.CellItemRefreshed -= HandleCellItemRefreshed;
            this.AppCell.CellItemLoaded -= HandleCellItemLoaded;

            // Undoes the revenue registration made in the mastered Setup branch or in
            // HandleBusinessMastered.
            CityHallRevenueCollectManager.Instance.RemoveFromRevenueDroppingTransform(this.AppCell.pivot);
        }

        /// <summary>
        /// Set interactions and everything based on whether we are mastered or not
        /// </summary>
        void Setup()
        {
            // Setup can run many times (Start plus every CellItemRefreshed), so each handler is
            // removed before being added to keep a single subscription.
            if (!_businessModel.IsMastered)
            {
                // State is computed first because CheckRequirementsMet only acts on Active or
                // ReadyToDeliver.
                RefreshOrderState();
                S8SystemManager<AppOrderManager>.Instance.RegisterOrderActionDelegate(this);
                BoardStorageManager.OnStorageChanged -= HandleOnStorageChanged;
                BoardStorageManager.OnStorageChanged += HandleOnStorageChanged;
                AppWorldEventManagerFactory.GetAppWorldEventManager().OnRewardReceived -= HandleWorldEventRewardReceived;
                AppWorldEventManagerFactory.GetAppWorldEventManager().OnRewardReceived += HandleWorldEventRewardReceived;

                CheckRequirementsMet();

                SetupCenteredSelectionWithOffset(new Vector2(
                    Screen.width * unmasteredSelectionScreenRatio.x,
                    Screen.height * unmasteredSelectionScreenRatio.y
                ));
                ContextualCellBehaviour.ChangeContextualCellBehaviour<OrderBoardViewController>(this);
            }
            else
            {
                // Forcing NoOrder hides the CTA for mastered businesses.
                CurrentOrderState = BusinessOrderState.BusinessOrderNoOrder;
                S8SystemManager<AppOrderManager>.Instance.UnregisterOrderActionDelegate(this);
                BoardStorageManager.OnStorageChanged -= HandleOnStorageChanged;
                AppWorldEventManagerFactory.GetAppWorldEventManager().OnRewardReceived -= HandleWorldEventRewardReceived;
                SetupCenteredSelection();
                CityHallRevenueCollectManager.Instance.AddRevenueDroppingTransform(this.AppCell.pivot);

                ContextualCellBehaviour.ChangeContextualCellBehaviour<MasteredBusinessViewController>(this);
            }
        }

        void SetupCenteredSelection()
        {
            // Setup camera centering on this cell when selected
            if (_selectedBehaviour == null)
            {
                // Reuses the existing component and only swaps its Action, so repeated Setup calls
                // do not stack components.
                _selectedBehaviour = gameObject.GetOrAddComponent<PerformActionOnSelectedBehaviour>();
            }
            _selectedBehaviour.Action = new GameActionCenterCameraOnTransform(this.transform, default(Vector3));
        }
        
        void SetupCenteredSelectionWithOffset(Vector2 screenOffset)
        {
            // Setup camera centering on this cell when selected
            if (_selectedBehaviour == null)
            {
                _selectedBehaviour = gameObject.GetOrAddComponent<PerformActionOnSelectedBehaviour>();
            }
            _selectedBehaviour.Action = new GameActionCenterCameraOnTransformOnScreenPoint(this.transform, screenOffset);
        }

        void RefreshCTA()
        {
            // Prevent showing CTA when there is no order or when waiting for the next order
            bool isWaitingForNewOrder = CurrentOrderState == BusinessOrderState.BusinessOrderNoOrder ||
                (ActiveOrder.ReadyTime > TimeUtils.Now && !ActiveOrder.PreviousOrderWasDiscarded);

            if (isWaitingForNewOrder)
            {
                _cta.HideCTA();
            }
            else
            {
                // The enum name is the CTA state key, e.g. "BusinessOrderActive".
                string state = CurrentOrderState.ToString();

                var worldEventManager = AppWorldEventManagerFactory.GetAppWorldEventManager();
                // Adds the "WorldEvent" prefix (e.g. "WorldEventBusinessOrderActive") only while
                // doobers can be collected and this item is needed for world-event loot under the
                // order board feature key.
                if (worldEventManager.CanCollectDoobers && worldEventManager.IsRequiredForWorldEventLoot(
                        GameContextModel<AppConstantsMessage, Game.AppConstants>.Instance.OrderBoardFeatureKey,
                        this.AppCell.ItemId, false))
                {
                    state = "WorldEvent" + state;
                }
                
                _cta.ShowCTAForState(state);
            }
        }

        void HandleBusinessMastered()
        {
            AudioController.Instance.PlaySFXForAction(kBusinessMasteredAudioAction);

            // Play particle effects
            string particleName = MasteringParticleName();
            // Each effect gets its own PrefabLoader, which removes itself once the particle object
            // is instantiated.
            var loader = this.gameObject.AddComponent<PrefabLoader>();
            loader.InstantiateObject(particleName, (obj) =>
            {
                GameObject.Destroy(loader);
            });

            BusinessMastered.Invoke(this);

            // Matches the registration done by the mastered Setup branch.
            CityHallRevenueCollectManager.Instance.AddRevenueDroppingTransform(this.AppCell.pivot);
        }

        /// <summary>
        /// Plays for every completed order, including one that also triggers mastery.
        /// </summary>
        void HandleBusinessOrderCompleted()
        {
            //play particle effects
            string particleName = OrderDeliveredParticleName();
            var loader = this.gameObject.AddComponent<PrefabLoader>();
            loader.InstantiateObject(particleName, (obj) => {
                GameObject.Destroy(loader);
            });
        }

        public BusinessModel BusinessModel
        {
            get
            {
                return _businessModel;
            }
        }

        public AppCell AppCell
        {
            get
            {
                // Cached after the first lookup.
                if(_appCellRef == null)
                {
                    _appCellRef = this.gameObject.GetComponent<AppCell>();
                }

                return _appCellRef;
            }
        }

        public ulong CellId
        {
            get { return this.AppCell.CellId; }
        }

        public int BusinessSubcategory
        {
            get { return _businessModel.BusinessSubcategory; }
        }

        public int MasteryLevel
        {
            get { return _businessModel.MasteryLevel; }
        }

        public bool IsMastered
        {
            get { return _businessModel.IsMastered; }
        }

        public int DailyRevenueWhenMastered
        {
            get { return MasteryStarUtils.GetDailyRevenueWhenMastered(this.CellId); }
        }

        public int OrdersFulfilledThisLevel
        {
            get { return _businessModel.OrdersFulfilledThisLevel; }
        }

        public int OrdersRequiredThisLevel
        {
            get { return _businessModel.OrdersRequiredThisLevel; }
        }

        public AppOrder ActiveOrder
        {
            get { return this.BusinessModel.ActiveOrder; }
        }

        public int BuyMissingItemsCost
        {
            get { return this.BusinessModel.BuyMissingItemsCost; }
        }

        /// <summary>
        /// The nullable time is passed through unchanged; its meaning is decided by the order
        /// manager's cost calculation.
        /// </summary>
        public int SpeedUpCost(long? time)
        {
            return this.BusinessModel.SpeedUpCost(time);
        }

        public bool DeliverOrder()
        {
            return _businessModel.DeliverOrder();
        }

        public bool CanDeliverOrder()
        {
            return _businessModel.CanDeliverOrder();
        }

        public bool SpeedUpOrder(long? time)
        {
            return _businessModel.SpeedUpOrder(time);
        }

        public bool DeliverPartialOrder()
        {
            return _businessModel.DeliverPartialOrder();
        }

        public bool CanDeliverPartialOrder()
        {
            return _businessModel.CanDeliverPartialOrder();
        }

        /// <summary>
        /// Discards the active order and starts the order refresh process.
        /// Returns false if this order is not discardable.
        /// </summary>
        public bool DiscardOrder()
        {
            return _businessModel.DiscardOrder();
        }

        public void RecenterOnScreen()
        {
            // Reruns the selection action installed by Setup, centering the camera on this cell.
            _selectedBehaviour.OnManagedSelection();
        }

        /// <summary>
        /// Returns the next business in the registry after this cell. If no business exists, returns null.
        /// </summary>
        public BusinessCellBehaviour GetNextBusiness()
        {
            // The registry is keyed by cell id and only holds businesses on the unmastered path,
            // because mastered ones unregister in Setup.
            IOrderActionDelegate del = S8SystemManager<AppOrderManager>.Instance.GetNextRegisteredOrderActionDelegate(this.CellId);

            if (del != null)
            {
                var cell = del.GetCell();
                // Maps the delegate back to its behaviour through the cell returned by GetCell.
                return cell.gameObject.GetComponent<BusinessCellBehaviour>();
            }
            
            return null;
        }

        /// <summary>
        /// Returns the previous business in the registry from this cell. If no business exists, returns null.
        /// </summary>
        public BusinessCellBehaviour GetPreviousBusiness()
        {
            IOrderActionDelegate del = S8SystemManager<AppOrderManager>.Instance.GetPreviousRegisteredOrderActionDelegate(this.CellId);

            if (del != null)
            {
                var cell = del.GetCell();
                return cell.gameObject.GetComponent<BusinessCellBehaviour>();
            }
            
            return null;
        }

        string MasteringParticleName()
        {
            return "vfx_business_upgrade";
        }

        string OrderDeliveredParticleName()
        {
            return "vfx_business_order_complete";
        }

        #region IOrderActionDelegate

        /// <summary>
        /// The IOrderActionDelegate callbacks only assign the state; the setter does the CTA
        /// refresh and event raising.
        /// </summary>
        public void SetOrderRefreshing()
        {
            CurrentOrderState = BusinessOrderState.BusinessOrderRefreshing;
        }
        
        public void SetOrderActive()
        {
            CurrentOrderState = BusinessOrderState.BusinessOrderActive;
        }

        /// <summary>
        /// Input: The specified order is ready to be delivered.
        /// </summary>
        public void SetOrderRequirementsMet()
        {
            CurrentOrderState = BusinessOrderState.BusinessOrderReadyToDeliver;
        }

        /// <summary>
        /// Input: The specified order has completed. 
        /// </summary>
        public void SetOrderCompleted()
        {
            
        }

        /// <summary>
        /// Used by GetNextBusiness and GetPreviousBusiness to reach this behaviour from a
        /// registered delegate.
        /// </summary>
        public AppCell GetCell()
        {
            return this.AppCell;
        }

        #endregion

        
        #region Order State

        public string ActiveOrderHash
        {
            get { 
                // Null when the model has no active order.
                return this.BusinessModel.ActiveOrder != null ? this.BusinessModel.ActiveOrder.Hash : null;
            }
            set
            {
                // Resolves the hash through the order manager and stores it via the model, then
                // recomputes state and deliverability in that order.
                this.BusinessModel.ActiveOrder = S8SystemManager<AppOrderManager>.Instance.GetActiveOrder(value);
                RefreshOrderState();
                CheckRequirementsMet();
            }
        }

        void RefreshOrderState()
        {            
            if(this.BusinessModel.ActiveOrder != null)
            {
                // Example: ReadyTime = Now + 45 gives Refreshing, and the Delay coroutine promotes
                // the order to Active about 45 seconds later.
                long delay = this.ActiveOrder.ReadyTime - TimeUtils.Now;
                if (delay <= 0)
                {
                    CurrentOrderState = BusinessOrderState.BusinessOrderActive;
                }
                else
                {
                    CurrentOrderState = BusinessOrderState.BusinessOrderRefreshing;
                    StartCoroutine(Delay(delay, () => {
                        // Promotes only if the state is still Refreshing, so a state reached in
                        // the meantime, such as NoOrder, is not overwritten.
                        if (CurrentOrderState == BusinessOrderState.BusinessOrderRefreshing)
                        {
                            CurrentOrderState = BusinessOrderState.BusinessOrderActive;
                            // Storage may already hold the required items when the cooldown ends.
                            CheckRequirementsMet();
                        }
                    }));
                }
            }
            else
            {
                // With no active order the CTA is hidden through the setter.
                CurrentOrderState = BusinessOrderState.BusinessOrderNoOrder;
            }
        }

        // So we can do things like show the perfect order chance
        public int NumberOfOrdersCompleted
        {
            get { return _businessModel.NumberOfOrdersCompleted; }
        }
        
        #endregion

        /// <summary>
        /// A storage change can make the active order deliverable or undeliverable.
        /// </summary>
        void HandleOnStorageChanged()
        {
            CheckRequirementsMet();
        }

        void HandleWorldEventRewardReceived()
        {
            var worldEventManager = AppWorldEventManagerFactory.GetAppWorldEventManager();
            if (!worldEventManager.CanCollectDoobers)
            {
                // The reward has been given so we need to refresh the CTA so it no longer shows the world event state
                RefreshCTA();
            }
        }

        void CheckRequirementsMet()
        {
            // Only toggles between Active and ReadyToDeliver; NoOrder and Refreshing are left
            // alone, so storage changes cannot end a cooldown.
            if (CurrentOrderState == BusinessOrderState.BusinessOrderActive ||
                CurrentOrderState == BusinessOrderState.BusinessOrderReadyToDeliver)
            {
                if (this.BusinessModel.ActiveOrder != null)
                {
                    if (this.BusinessModel.ActiveOrder.CanDeliver())
                    {
                        // When the items are available, the order is marked ready to deliver.
                        CurrentOrderState = BusinessOrderState.BusinessOrderReadyToDeliver;
                    }
                    else
                    {
                        // When they are not, it falls back to Active.
                        CurrentOrderState = BusinessOrderState.BusinessOrderActive;
                    }
                }
            }
        }

        void HandleCellItemLoaded(Cell sender)
        {
            if (_cta != null)
            {
                // Skipped if the CTA has not been created yet.
                _cta.RefreshContainer();
            }
        }

        void HandleCellItemRefreshed(Cell sender)
        {
            Setup();
        }

        /// <summary>
        /// Polls once per second against TimeUtils.Now instead of a single wait, so the end follows
        /// the game clock; the last wait can overshoot by up to a second.
        /// </summary>
        IEnumerator Delay(long delaySeconds, Action callback)
        {
            var targetTime = TimeUtils.Now + delaySeconds;
            while (TimeUtils.Now < targetTime)
            {
                yield return new WaitForSeconds(1f);
            }
            callback?.Invoke();
        }
    }
}
