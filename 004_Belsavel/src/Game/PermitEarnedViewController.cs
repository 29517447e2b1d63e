/*
 * Shows a dialog of permits just earned. Present queues ShowView; once the dialog exists it hides
 * the HUD, configures the view with this controller and a success header, subscribes to dialog
 * events and shows it. On each show begin the view asks for a pool refresh, and the pool builds or
 * reconfigures one cell controller per permit index through the delegate methods. When hiding
 * begins, a flying object leaves each loaded cell's image. On dismiss the pool is cleared and the
 * HUD, queue and subscriptions are undone. The market button highlights one permit, preferring a
 * non-universal one, then hides the dialog.
 */
using UnityEngine;
using Belsavel.UI;
using Belsavel.UI.Startup;
using Belsavel.Core;
using Belsavel.UI.Snapshotter;
using Belsavel.UI.Tutorials;
using System;
using System.Collections.Generic;

namespace Belsavel.Game
{
    //---------------------------------------------------------------------------------------------------
    // View Config
    //---------------------------------------------------------------------------------------------------
    public class PermitEarnedViewConfig
    {
        /// <summary>
        /// Target for the view's show-begin and market button calls.
        /// </summary>
        public PermitEarnedViewController controller;
        public string headerText;
    }

    //---------------------------------------------------------------------------------------------------
    // View
    //---------------------------------------------------------------------------------------------------
    public class PermitEarnedView : MonoBehaviour, IConfigurable<PermitEarnedViewConfig>, IViewShowBeginSubscriber, IViewEventSubscriber
    {
        [SerializeField] private FontController _headerLabel;
        [SerializeField] private GameObject _permitContainer;

        /// <summary>
        /// Editor-set values, exposed read-only through the properties below.
        /// </summary>
        [SerializeField] private float _flyingObjectDuration = 1f;
        [SerializeField] private float _flyingObjectDelay = 0.25f;

        private PermitEarnedViewController _controller;

        public GameObject PermitContainer
        {
            get
            {
                return _permitContainer;
            }
        }

        public float FlyingObjectDuration
        {
            get
            {
                return _flyingObjectDuration;
            }
        }

        public float FlyingObjectDelay
        {
            get
            {
                return _flyingObjectDelay;
            }
        }

        void Awake()
        {
            // The helper is added if absent, and OnDestroy reads it with GetComponent, so it
            // relies on Awake having run.
            this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
        }

        void OnDestroy()
        {
            this.GetComponent<ViewShowHideHelper>().Unsubscribe(this);
        }

        public void Configure(PermitEarnedViewConfig config)
        {
            _controller = config.controller;
            _headerLabel.text = config.headerText;
        }

        public void OnViewShowBegin(GameObject view)
        {
            // The pool is rebuilt from the current permits each time showing begins.
            _controller.RefreshPermitViewControllers();
        }

        public void OnMarketButtonPressed()
        {            
            _controller.GoToMarket();
        }
    }

    //---------------------------------------------------------------------------------------------------
    // ViewController
    //---------------------------------------------------------------------------------------------------
    public class PermitEarnedViewController : IViewControllerPoolDelegate<PermitEarnedCellViewController>, IViewEventSubscriber, IViewHideBeginSubscriber, IViewDismissSubscriber
    {
        private PermitEarnedView _permitEarnedView;
        private Dialog _dialog;
        /// <summary>
        /// Index i of this list matches index i of the pool, both in the delegate methods and in
        /// OnViewHideBegin.
        /// </summary>
        private List<Permit> _earnedPermits;
        private ViewControllerPool<PermitEarnedCellViewController> _permitViewControllerPool;

        public PermitEarnedViewController(List<Permit> earnedPermits)
        {
            _earnedPermits = earnedPermits;
            // The pool calls back into this controller to make and configure cells.
            _permitViewControllerPool = new ViewControllerPool<PermitEarnedCellViewController>(this);
        }

        public static void Present(PermitEarnedViewController controller, ViewPresentation type)
        {
            ViewPresentationManagerExtensions.Push(Singleton<ViewPresentationManager>.Instance, controller.ShowView, type);
        }

        void ShowView()
        {
            MainCanvasSnapshotter.PauseAndDisplay();
            ViewManagerExtensions.Create(ViewManagerRegistry.MainViewManager, "PermitEarnedDialog", delegate(Dialog dialog)
            {
                // Pushed here and removed in OnViewDismiss.
                Singleton<HUDStack>.Instance.Push(HUDStack.State.Hidden);

                _permitEarnedView = dialog.GetComponent<PermitEarnedView>();
                // Configured before Show so the view already has its controller when
                // OnViewShowBegin fires.
                _permitEarnedView.Configure(new PermitEarnedViewConfig{
                    controller = this,
                    headerText = AppSharedStrings.SuccessHeader,
                });

                _dialog = dialog;
                _dialog.GetOrAddComponent<SnapshotRemovalBehavior>();
                _dialog.SubscribeToViewEvents(this);
                _dialog.Show();
            });
        }

		public void OnViewHideBegin(GameObject view)
		{
			// Assumes the pool holds one controller per earned permit, in the same order; cells
			// whose views have not loaded yet are skipped, as PermitImageTransform needs a loaded view.
			for(int i = 0; i < _earnedPermits.Count; i++)
			{
				Permit permit = _earnedPermits[i];
				PermitEarnedCellViewController permitController = _permitViewControllerPool[i];
				if(permitController.PermitImageTransform == null)
				{
					continue;
				}
				// Built with DisplayAdjustment.NORMAL, whereas the mastered-business flow raises
				// the value itself and passes NEVER.
				GameActionShowPermitEarnedFlyingObject flyingObj = new GameActionShowPermitEarnedFlyingObject(permit, permitController.PermitImageTransform, 1f, 0.5f, GameActionShowPermitEarnedFlyingObject.DisplayAdjustment.NORMAL);
				flyingObj.Execute();
			}
		}

        public void OnViewDismiss(GameObject view)
        {
            // Clears the pooled cell controllers before the HUD and presentation cleanup.
            _permitViewControllerPool.Clear();

            Singleton<HUDStack>.Instance.Remove(HUDStack.State.Hidden);
            ViewPresentationManagerExtensions.Remove (Singleton<ViewPresentationManager>.Instance, ShowView);
            // Unsubscribes through the view's own Dialog component, since _dialog is not used
            // here.
            _permitEarnedView.GetComponent<Dialog> ().UnsubscribeToViewEvents (this);
        }

        //IViewControllerPoolDelegate<PermitEarnedCellViewController>
        public PermitEarnedCellViewController MakePoolableViewController(int index)
        {
            // New cells are created under the view's permit container, so _permitEarnedView must
            // be set before the pool refreshes.
            PermitEarnedCellViewController viewController = new PermitEarnedCellViewController(_earnedPermits[index], _permitEarnedView.PermitContainer);
            return viewController;
        }

        public void ConfigurePoolableViewController(PermitEarnedCellViewController viewController, int index)
        {
            // A reused controller only gets its permit swapped here; the cell view updates on its
            // next Refresh.
            viewController.Permit = _earnedPermits[index];
        }

        public int PoolCount
        {
            get
            {
                // One cell per earned permit.
                return _earnedPermits.Count;
            }
        }

        public void RefreshPermitViewControllers()
        {
            _permitViewControllerPool.Refresh();
        }

        public void GoToMarket()
        {
            // Highlights first, then hides the dialog.
            HighlightPermit();
            _dialog.Hide();
        }

        /// <summary>
        /// Picks the first non-universal permit; for [universal, A, B] it highlights A, if all are
        /// universal it highlights the first, and with an empty list nothing runs.
        /// </summary>
        void HighlightPermit()
        {
            for(int i = 0; i < _earnedPermits.Count; i++)
            {
                Permit permit = _earnedPermits[i];
                if(permit.IsUniversal() == false)
                {
                    GameActionHighlightPermitInMarket action = new GameActionHighlightPermitInMarket(permit);
                    action.Execute();
                    return;
                }
            }
            // ContainsIndex(0) guards the empty list before falling back to the first permit.
            if(_earnedPermits.ContainsIndex(0))
            {
                GameActionHighlightPermitInMarket action = new GameActionHighlightPermitInMarket(_earnedPermits[0]);
                action.Execute();
            }
        }
	}
}
