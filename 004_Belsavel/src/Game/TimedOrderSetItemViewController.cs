/*
 * Controller for one order cell: it pulls its order data by index from the collection controller,
 * derives a display mode and craft state, and configures the TimedOrderSetItemView. User actions
 * from the view come back through the ITimedOrderSetItemViewDelegate methods. Buy and deliver
 * complete the order through the order set delegate, play a flying coin animation, and then ask
 * the collection controller to reload this index and notify its listeners. The order, delegate
 * getter and collection delegate are overwritten on each ReloadData, so they match the last index
 * loaded.
 */
using System;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.GlobalCraftQueue;
using Belsavel.Rewards;
using Belsavel.Rewards.FlyingObject;
using Belsavel.JalneLio;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game {
    public class TimedOrderSetItemViewController : ITimedOrderSetItemViewDelegate{

        // -----------------------------------------------------------------------
        // Public Properties

        public int Index { get; set; }

        public TimedOrderSetItemViewController(TimedOrderSetItemView view, 
                                               ICollectionElementDataProvider<TimedOrderSetItemViewControllerConfig> dataProvider, 
                                               int index)
        {
            _view = view;
            _dataProvider = dataProvider;
            // The collection controller changes Index when it reuses the view and then calls
            // ReloadData.
            Index = index;
        }

        public static void Present(TimedOrderSetItemViewController controller)
        {
            controller.ShowView();
        }

        private void ShowView()
        {
            // Presenting is only the first data load; the view already exists.
            ReloadData();
        }

        public void Cleanup()
        {            
        }

        public void ReloadData()
        {
            // The data provider reads the live order list, so Index must be in range when this
            // runs.
            TimedOrderSetItemViewControllerConfig config = _dataProvider.GetElementData(Index);

            _viewControllerDelegate = config.ViewControllerDelegate;
            _order = config.Order;
            _delegateGetter = config.TimedOrderSetDelegateGetter;

            TimedOrderSetItemView.Mode mode = GetItemViewMode();

            // Only one requirement of the order drives the cell: its item id selects the storage
            // count and craft timing, and it supplies the thumbnail.
            ItemRequirement firstRequirement = _order.GetAnyRequirement();
            int numberInStorage = BoardStorageManager.Instance.GetNumberInStorage(firstRequirement.ItemId);

            long timeUntilItemCrafted = GlobalCraftQueueManagerFactory.GetGlobalCraftQueueManager().TimeRemainingUntilItemCrafted(firstRequirement.ItemId);
            // Any non-negative remaining time counts as crafting or ready, and a negative result
            // means the item is not queued; 0 means the craft is done, so the view shows collect.
            bool isCraftingOrReady = timeUntilItemCrafted >= 0;

            // The remaining craft time becomes an absolute time by adding Now, e.g. 30 remaining
            // at Now 1000 gives 1030, which the view compares against Now to switch buttons; 0 is
            // stored when nothing is crafting.
            _view.Configure(new TimedOrderSetItemViewConfig
                {
                    Mode = mode,
                    FavorCostSpeedUp = _delegateGetter.TimedOrderSetViewDelegate.GetFavorSpeedupCostForOrder(_order.Key),
                    ItemImageName = firstRequirement.Thumbnail,
                    CurrentAmount = numberInStorage,
                    RequiredCount = firstRequirement.GetRequiredCount(),
                    RewardAmount = _order.CoinReward,
                    IsCraftingOrReady = isCraftingOrReady,
                    TimeWhenCraftReady = !isCraftingOrReady ? 0L : TimeUtils.Now + timeUntilItemCrafted,
                    Delegate = this,
                });
        }

        public void PerformAction()
        {
            _viewControllerDelegate.OnItemPerformAction(_order);
        }

        public void BuyItem()
        {
            // An expired set shows a message instead, and nothing is tracked or spent.
            if (PresentExpiredMessageIfPossible())
            {
                return;
            }

            TimedOrderTrackData trackData = S8Logger.Instance.GetTrackDataWithCategory<TimedOrderTrackData>("com.belsavel.prod.timed_order");
            // Tracking is optional; the purchase goes ahead when no tracking data is returned.
            if (trackData != null) {
                trackData.ChannelName = "GemSpend";
                trackData.ViewName = "FinishOneButton";
                trackData.Action = "Click";
                trackData.OrderSetDifficulty = _delegateGetter.TimedOrderSetViewDelegate.GetScheduleIndex();
                trackData.Send();
            }

            int favorCostSpeedUp = _delegateGetter.TimedOrderSetViewDelegate.GetFavorSpeedupCostForOrder(_order.Key);
            // Affordability is checked before the delegate completes the order with favor, and the
            // coin animation and reload only run if that completion reports success.
            if (CurrencyManager.Instance.CheckIfUserCanAfford(favorCostSpeedUp, CurrencyType.Favor)) {
                if (_delegateGetter.TimedOrderSetViewDelegate.CompleteOrderWithFavor(_order.Key))
                {
                    CoinAnimation( () =>
                    {
                        _viewControllerDelegate.ReloadIndex(Index);
                        _viewControllerDelegate.OnItemBuy(_order);
                    });                    
                }
            } else {
                // Without enough favor, the gem upsell opens for the exact cost and item, and the
                // order is not completed here.
                AppUpsellManager.Instance.DisplayGemUpsell(favorCostSpeedUp, _order.GetAnyRequirement().ItemId, delegate {
                    //Cleanup to avoid premature destruction if dialog CheckForCurrencyRedirect dismissal
                    _delegateGetter.ClearDelegate();
                });
            }            
        }

        public void DeliverOrder()
        {
            // The cell reloads and the listener is told about the delivery only after the coin
            // flight ends.
            if (_delegateGetter.TimedOrderSetViewDelegate.CompleteOrder(_order.Key))
            {
                CoinAnimation( () =>
                {
                    _viewControllerDelegate.ReloadIndex(Index);
                    _viewControllerDelegate.OnDelivered(_order);
                });
            }
        }

        public void Collect()
        {
            _viewControllerDelegate.OnCollect(_order);
        }

        /// <summary>
        /// Called by buy, deliver and the collection controller's AnimateRemainingCoins. With no
        /// coin origin for the current mode, the callback runs synchronously and nothing animates.
        /// </summary>
        public void CoinAnimation(Action callback)
        {
            RectTransform coinTransform = _view.GetCoinTransform();
            if (coinTransform == null)
            {
                if (callback != null) 
                {
                    callback();
                }
                return;
            }

            // Buttons stay disabled during the flight; the reload in the callback reconfigures the
            // view, which turns them back on.
            _view.SetCanvasGroupInteractable(false);
            
            CashReward reward = new CashReward(_order.CoinReward);
            // RemoveFromDisplayValue runs before the flight and AddToDisplayValue only in its
            // completion, pairing the two around the animation.
            reward.RemoveFromDisplayValue();

            IFlyingUIObjectConfig flyingCoinConfig = FlyingUIObjectConfigFactoryManager.GetFactory().MakeConfig(reward, coinTransform);
            flyingCoinConfig.prefabName = "HUDFlyingObject";
            flyingCoinConfig.completionCallback = () =>
            {
                reward.AddToDisplayValue();
                if (callback != null)
                {
                    callback();
                }
            };

            FlyingUIObjectViewController.Present(new FlyingUIObjectViewController(flyingCoinConfig));
        }

        private TimedOrderSetItemView.Mode GetItemViewMode()
        {
            // Without a loaded order or delegate getter, the cell defaults to in progress.
            if (_delegateGetter == null || _order == null) 
            {
                return TimedOrderSetItemView.Mode.InProgress;
            }

            bool isFulfilled = _order.IsFulfilled;
            bool isReadyToDeliver = _order.IsReadyToDeliver;
            bool isOnCooldown = _delegateGetter.TimedOrderSetViewDelegate.IsOnCooldown();

            TimedOrderSetItemView.Mode currentMode;
            // Cooldown overrides everything else. Otherwise a fulfilled order is delivered, and an
            // unfulfilled one is ready to deliver or still in progress; e.g. fulfilled while on
            // cooldown gives OnCooldown, and unfulfilled but ready gives ReadyToDeliver.
            if (isFulfilled && !isOnCooldown)
            {
                currentMode = TimedOrderSetItemView.Mode.Delivered;
            }
            
            else if (!isFulfilled && !isOnCooldown)
            {
                if (!isReadyToDeliver)
                {
                    currentMode = TimedOrderSetItemView.Mode.InProgress;
                }
                else
                {
                    currentMode = TimedOrderSetItemView.Mode.ReadyToDeliver;
                }
            }
            else
            {
                currentMode = TimedOrderSetItemView.Mode.OnCooldown;
            }

            return currentMode;
        }

        private bool PresentExpiredMessageIfPossible()
        {
            // Returns true when the expired message was shown, telling BuyItem to stop; confirming
            // the dialog calls OnConfirmExpiredBuy on the collection controller.
            if (_delegateGetter.TimedOrderSetViewDelegate.IsExpired())
            {
                Action confirmDelegate = _viewControllerDelegate.OnConfirmExpiredBuy;
                
                MessageViewController vc = new MessageViewController(AppStrings.Instance.StringForKey("TIMED_ORDER_SET:EXPIRED_HEADER"),
                                                        AppStrings.Instance.StringForKey("TIMED_ORDER_SET:EXPIRED_BODY"),
                                                        "MessageDialog", null, null,
                                                        confirmDelegate,  null, false, true, true);
                MessageViewController.Present(vc, ViewPresentation.Immediate);
                
                return true;
            }
            return false;
        }

        // -----------------------------------------------------------------------
        // Private

        private TimedOrderSetItemView _view;
        private IAppTimedOrder _order;
        private ITimedOrderSetViewDelegateGetter _delegateGetter;
        private ITimedOrderSetItemViewControllerDelegate _viewControllerDelegate;
        private ICollectionElementDataProvider<TimedOrderSetItemViewControllerConfig> _dataProvider;
    }
}
