/*
 * Runs the mastered-business reward dialog: Present queues ShowView with the presentation manager,
 * and once the dialog is created it pushes the currency HUD state, configures the view with this
 * controller as its delegate and subscribes to the dialog's events. ShowPrizes spreads one crate's
 * rewards over the given rows as cell controllers, and each cell subscribes to
 * CollectRewardCallback when it is built. Each cell reports back through FlyingObjectLoaded, and
 * when every cell of the batch has reported, all cells are dismissed together. Permit helpers
 * prefer a non-universal permit from the permit loot. OnViewDismiss undoes the HUD push, the event
 * subscription, the cell pool and the queued ShowView.
 */
using UnityEngine;
using Belsavel.Rewards;
using Belsavel.Rewards.FlyingObject;
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.UI.Snapshotter;
using System;
using System.Collections.Generic;

namespace Belsavel.Game
{
	public class MasteredBusinessRewardViewController : IMasteredBusinessRewardViewDelegate, IViewEventSubscriber, IViewShowBeginSubscriber, IViewDismissSubscriber
	{
        /// <summary>
        /// Each index holds one crate's list of rewards, read through Crates[crateIndex] in
        /// ShowPrizes.
        /// </summary>
        private BusinessMasteryLootDrops _crates; 
        private BusinessMasteryLootDrops _permits;
        private Dialog _dialog;
        private MasteredBusinessRewardView _view;
        /// <summary>
        /// Holds only the cells made by the latest ShowPrizes call, so FlyingObjectLoaded can
        /// compare its count against them.
        /// </summary>
        private List<MysteryBoxRewardCellViewController> _cellViewControllers = new List<MysteryBoxRewardCellViewController>();
        /// <summary>
        /// Counts FlyingObjectLoaded calls since the last ShowPrizes; it is compared to the cell
        /// count to detect the last one.
        /// </summary>
        private int _loadedFlyingObjectCount;

        public delegate void CollectRewardHandler();
        /// <summary>
        /// Starting with an empty delegate means invoking the event with no subscribers does not
        /// throw a NullReferenceException.
        /// </summary>
        public event CollectRewardHandler CollectRewardCallback = delegate {};

		public MasteredBusinessRewardViewController(BusinessMasteryLootDrops crateLootDrops, BusinessMasteryLootDrops permitLootDrops)
		{
            _crates = crateLootDrops;
            _permits = permitLootDrops;
		}
		
        /// <summary>
        /// The same ShowView method reference is removed again in OnViewDismiss, so the push and
        /// the removal match.
        /// </summary>
        public static void Present(MasteredBusinessRewardViewController controller, ViewPresentation type)
        {
            ViewPresentationManagerExtensions.Push(Singleton<ViewPresentationManager>.Instance, controller.ShowView, type);
        }

        /// <summary>
        /// Clearing _dialog makes a second call do nothing; the HUD and subscription cleanup
        /// happens later in OnViewDismiss.
        /// </summary>
        public void Dismiss()
        {
            if(_dialog != null)
            {
                _dialog.Hide ();
                _dialog = null;
            }
        }

        void ShowView()
        {
            MainCanvasSnapshotter.PauseAndDisplay();
            ViewManagerExtensions.Create(ViewManagerRegistry.MainViewManager, "MasteredBusinessRewardDialog", delegate(Dialog dialog)
            {
                // Pushed here and removed in OnViewDismiss, so each shown dialog adds exactly one
                // Currency entry.
                Singleton<HUDStack>.Instance.Push(HUDStack.State.Currency);
                _dialog = dialog;
                _view = dialog.GetComponent<MasteredBusinessRewardView>();
                // _view must be assigned before dialog.Show, because OnViewShowBegin calls
                // _view.ShowBegin.
                _view.Configure(this);

                dialog.GetOrAddComponent<SnapshotRemovalBehavior>();
                dialog.SubscribeToViewEvents(this);

                dialog.Show();
            });
        }

        public void OnViewShowBegin(GameObject view)
        {
            _view.ShowBegin();
        }

        public void OnViewDismiss(GameObject view)
        {
            Singleton<HUDStack>.Instance.Remove(HUDStack.State.Currency); 
            view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
            // Trims the pooled reward cell prefabs down to zero once the dialog is gone.
            Belsavel.Core.ObjectPoolFactory.GetObjectPool(string.Empty).Trim(MysteryBoxRewardCellViewController.kMysteryBoxRewardCellPrefabName, 0);
            ViewPresentationManagerExtensions.Remove(Singleton<ViewPresentationManager>.Instance, ShowView);
        }

        public BusinessMasteryLootDrops Crates {
            get 
            {
                return _crates;
            }
        }

        public BusinessMasteryLootDrops Permits {
            get 
            {
                return _permits;
            }
        }

        /// <summary>
        /// Needs at least one AppItemReward among the permit loot, because GetAPermit returns null
        /// when it finds none.
        /// </summary>
        public string PermitThumbnail {
            get {
                return GetAPermit().appItem.CellBoardItem.Thumbnail;
            }
        }

        public void OnPermitIntroTriggered()
        {
            PermitTutorialTrigger permitTrigger = _view.gameObject.GetComponent<PermitTutorialTrigger>();
            if(permitTrigger != null)
            {
                permitTrigger.TriggerTutorial((_view.gameObject));
            }
        }

        /// <summary>
        /// Resets the loaded count and cell list, then makes one cell per reward; for example, 5
        /// rewards over 2 rows go to rows 0, 1, 0, 1, 0.
        /// </summary>
        public void ShowPrizes(int crateIndex, Vector3 startPos, GameObject[] rows)
        {
            _loadedFlyingObjectCount = 0;
            _cellViewControllers.Clear();
            List<IReward> rewards = Crates[crateIndex];
            int count = rewards.Count;
            for(int cellIndex = 0; cellIndex < count; cellIndex++)
            {
                CreatePrize(startPos, rewards[cellIndex], GetTargetRowForCell(rows, cellIndex, count));
            }
        }

        /// <summary>
        /// Each cell calls this once when its flying object view has loaded; with 3 cells the third
        /// call finds 3 == 3, dismisses all cells and clears the list, and the view is told whether
        /// this call did that cleanup.
        /// </summary>
        public void FlyingObjectLoaded()
        {
            _loadedFlyingObjectCount++;
            bool doCleanup = _loadedFlyingObjectCount == _cellViewControllers.Count;
            if(doCleanup)
            {
                for(int i = 0; i < _cellViewControllers.Count; i++)
                {
                    var viewController = _cellViewControllers[i];
                    viewController.Dismiss();
                }
                _cellViewControllers.Clear();
            }
            _view.FlyingObjectLoaded(doCleanup);
        }

        /// <summary>
        /// Assigns cells to rows round-robin by cellIndex modulo the row count, so rows must not be
        /// empty.
        /// </summary>
        GameObject GetTargetRowForCell(GameObject[] rows, int cellIndex, int totalCellCount)
        {
            int targetRow = cellIndex % rows.Length;
            return rows[targetRow];
        }

        void CreatePrize(Vector3 lootDropStartPos, IReward reward, GameObject targetObj)
        {
            // The cell subscribes itself to CollectRewardCallback in its constructor.
            MysteryBoxRewardCellViewController cellViewController = new MysteryBoxRewardCellViewController(lootDropStartPos, targetObj, reward, this);
            MysteryBoxRewardCellViewController.Present(cellViewController);
            _cellViewControllers.Add(cellViewController);
        }

        /// <summary>
        /// Scans every permit reward set in order and returns the first non-universal permit at
        /// once; if all are universal, the first one found is returned, and null if there is no
        /// AppItemReward.
        /// </summary>
        Permit GetAPermit()
        {
            Permit permit = null;
            for(int rewardSetIndex = 0; rewardSetIndex < _permits.Count; rewardSetIndex++)
            {
                List<IReward> rewards = _permits[rewardSetIndex];
                for(int rewardIndex = 0; rewardIndex < rewards.Count; rewardIndex++)
                {
                    AppItemReward appItemReward = rewards[rewardIndex] as AppItemReward;
                    if(appItemReward != null)
                    {
                        Permit toTestPermit = new Permit(appItemReward.ItemId, appItemReward.Count());
                        if(toTestPermit.IsUniversal() == false)
                        {
                            return toTestPermit;
                        } 
                        else if(permit == null)
                        {
                            permit = toTestPermit;
                        }
                    }
                }
            }
            return permit;
        }

        // -------------------- interface
        public void TriggerCollectRewardCallback()
        {
            // Reaches every cell still subscribed; each one unsubscribes and starts its flying
            // reward at most once.
            CollectRewardCallback ();
        }

        public void OnPermitCollectButtonTapped()
        {
            Dismiss ();
            OpenMarket();
        }

        public void OnCloseButtonTapped()
        {
            Dismiss ();
        }

        public void ShowFlyingPermit(RectTransform source)
        {
            Permit permit = GetAPermit ();

            // The display value is raised here by the permit quantity, and the flying object below
            // is built with DisplayAdjustment.NEVER.
            DisplayValueManager.AdjustDisplayValue(AppDisplayValueManager.GetKeyForPermit(permit), permit.quantity);

            GameActionShowPermitEarnedFlyingObject flyingObj = new GameActionShowPermitEarnedFlyingObject(permit, source, 0.5f, 0f, GameActionShowPermitEarnedFlyingObject.DisplayAdjustment.NEVER);
            flyingObj.Execute();
        }

        void OpenMarket()
        {
            // Uses the same permit choice as GetAPermit, so a non-universal permit is highlighted
            // when one exists.
            GameActionHighlightPermitInMarket action = new GameActionHighlightPermitInMarket(GetAPermit());
            action.Execute();
        }
    }
}
