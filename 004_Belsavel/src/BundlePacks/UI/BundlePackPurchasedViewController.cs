/*
 * Shows a reusable dialog that lists bundle pack items and fills it through a pool of item view
 * controllers. Present queues ShowView with the presentation manager. ShowView pauses and displays
 * the canvas snapshot, gets the dialog, adds back-button and snapshot-removal behaviors,
 * subscribes to its view events and shows it. From then on the dialog's events drive the pool: it
 * refreshes when showing begins and clears when hiding ends. On dismissal the controller unqueues
 * itself and runs the confirm callback. As the pool's delegate, this class builds item controllers
 * from BundlePacksManager's items.
 */
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.BundlePacks.UI
{
    public class BundlePackPurchasedViewController : Belsavel.UI.IViewControllerPoolDelegate<BundlePackItemViewController>,
                                        Belsavel.UI.IViewEventSubscriber,
                                        Belsavel.UI.IViewShowBeginSubscriber,
                                        Belsavel.UI.IViewHideEndSubscriber,
                                        Belsavel.UI.IViewDismissSubscriber
    {

        private BundlePackPurchasedView _purchasedView;
        private System.Action _confirmPositive;
        private Belsavel.UI.ViewControllerPool<BundlePackItemViewController> _itemViewControllerPool;

        public BundlePackPurchasedViewController(System.Action confirmPositiveCallback = null)
        {
            // A missing callback becomes a no-op, so OnViewDismiss can call it without a null
            // check.
            _confirmPositive = confirmPositiveCallback ?? (() => {});

            _itemViewControllerPool = new Belsavel.UI.ViewControllerPool<BundlePackItemViewController>(this);
        }

        public static void Present(BundlePackPurchasedViewController controller, Belsavel.UI.ViewPresentation type)
        {
            Belsavel.UI.ViewPresentationManager.Instance.Push(controller.ShowView, type);
        }

        private void ShowView()
        {
            Belsavel.UI.Snapshotter.MainCanvasSnapshotter.PauseAndDisplay();

            Belsavel.UI.ViewManagerRegistry.MainViewManager.ReuseOrCreate<Belsavel.UI.ReusableDialog>("BundlePackPurchasedDialog", (Belsavel.UI.ReusableDialog dialog) => {
                _purchasedView = dialog.gameObject.GetComponent<BundlePackPurchasedView>();
                
                dialog.GetOrAddComponent<Belsavel.UI.AndroidBackDefaultHideBehavior>();
                dialog.GetOrAddComponent<SnapshotRemovalBehavior>();

                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        public void Dismiss()
        {
            if (null != _purchasedView)
            {
                _purchasedView.GetComponent<Belsavel.UI.ReusableDialog>().Hide();
                // Cleared so that a second Dismiss call does nothing.
                _purchasedView = null;
            }
        }

        public void OnViewShowBegin(UnityEngine.GameObject view)
        {
            _itemViewControllerPool.Refresh();
        }

        public void OnViewHideEnd(UnityEngine.GameObject view)
        {
            _itemViewControllerPool.Clear();
        }

        public void OnViewDismiss(UnityEngine.GameObject view)
        {
            // The ShowView method group makes a delegate equal to the one Present pushed, because
            // both have the same target and method, so the queued entry is found.
            Belsavel.UI.ViewPresentationManager.Instance.Remove(ShowView);
            _confirmPositive();

            // ReuseOrCreate can hand this dialog to a later controller, so this one stops
            // listening to keep stale callbacks from reaching it.
            view.GetComponent<Belsavel.UI.ReusableDialog>().UnsubscribeToViewEvents(this);
        }

        public BundlePackItemViewController MakePoolableViewController(int index)
        {
            // If the view has no dedicated container for this index, the item goes into the shared
            // ItemContainer instead.
            UnityEngine.GameObject containerObject = _purchasedView.ItemContainerAtIndex(index);
            if (null == containerObject)
            {
                containerObject = _purchasedView.ItemContainer;
            }

            BundlePackItemViewController viewController = new BundlePackItemViewController(containerObject,
                                                                                                BundlePacksManager.Instance.Items[index],
                                                                                                BundlePacksManager.Instance.BundlePackItemTouchResponder);
            return viewController;
        }
        public void ConfigurePoolableViewController(BundlePackItemViewController viewController, int index)
        {
            // A reused controller is only pointed at the item for its new index; its view is not
            // created again here.
            viewController.BundlePackItem = BundlePacksManager.Instance.Items[index];
        }
        public int PoolCount
        {
            // Read from the manager each time, so the pool size follows the current item list.
            get { return BundlePacksManager.Instance.Items.Count; }
        }
    }
}
