/*
 * Builds and runs one bundle pack item view from a prefab. Present asks PrefabLoader to
 * instantiate the item's prefab under the parent object, and the load callback stores the view
 * component and calls Refresh to configure it with the item and this controller. Dismiss cleans up
 * and destroys that instance, and presses on the view are passed on to the touch responder.
 */
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.BundlePacks.UI
{
    public class BundlePackItemViewController : Belsavel.UI.IPoolableViewController
    {
        private UnityEngine.GameObject _parentObject;
        private BundlePackItemView _itemView;
        private IBundlePackItemTouchResponder _touchResponder;

        public BundlePackItemViewController(UnityEngine.GameObject parentObject, IBundlePackItem bundlePackItem, IBundlePackItemTouchResponder touchResponder)
        {
            _parentObject = parentObject;
            _touchResponder = touchResponder;
            this.BundlePackItem = bundlePackItem;
        }

        /// <summary>
        /// Anyone may set this, so a pool can point the controller at another item, but only this
        /// class can read it.
        /// </summary>
        public IBundlePackItem BundlePackItem { private get; set; }

        public void Present()
        {
            this.ShowView();
        }

        public void Refresh()
        {
            if (null != this.BundlePackItem)
            {
                _itemView.Configure(new BundlePackItemViewConfig { bundlePackItem = this.BundlePackItem, controller = this });
            }
        }

        public void Dismiss()
        {
            if (null != _itemView)
            {
                _itemView.Cleanup();
                Belsavel.Core.PrefabLoader.DestroyObject(_itemView.gameObject, this.BundlePackItem.PrefabName);
                // Cleared so that a second Dismiss call does nothing.
                _itemView = null;
            }
        }

        private void ShowView()
        {
            Belsavel.Core.PrefabLoader.InstantiateOnObject(_parentObject, this.BundlePackItem.PrefabName, (UnityEngine.GameObject obj) => {
                _itemView = obj.GetComponent<BundlePackItemView>();
                this.Refresh();
            });
        }

        public void OnItemPressed()
        {
            if (null != _touchResponder)
            {
                // Passes the view's RectTransform, so the responder gets the pressed item's
                // on-screen rect. The cast gives null if the transform is not a RectTransform.
                _touchResponder.OnBundlePackItemTouched(this._itemView.transform as UnityEngine.RectTransform, this.BundlePackItem);
            }
        }
    }
}
