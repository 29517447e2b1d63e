using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.CurrencyShop;
using Belsavel.Game;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.BundlePacks.UI
{
	/// <summary>
	/// The bundle pack screen: the pack the user was shown, with its price, timer, discount and
	/// items (all of them, or the one given). Buying it asks the store; only a paid purchase grants
	/// the pack's items (all of them, whatever room the storage has), marks the pack bought and shows
	/// what was bought.
	/// </summary>
	public class BundlePackViewController : DialogViewController<BundlePackViewController>, IViewControllerPoolDelegate<BundlePackItemViewController>
	{
		private readonly IBundlePackItem _item;
		private readonly bool _showAllItems;
		private readonly ViewControllerPool<BundlePackItemViewController> _itemViewControllerPool;
		private BundlePackView _view;
		private List<IBundlePackItem> _items = new List<IBundlePackItem>();

		public BundlePackViewController(IBundlePackItem item, bool showAllItems) : base("BundlePackDialog")
		{
			_item = item;
			_showAllItems = showAllItems;
			_itemViewControllerPool = new ViewControllerPool<BundlePackItemViewController>(this);
		}

		public void Present(ViewPresentation presentation)
		{
			PresentDialog(this, presentation);
		}

		/// <summary>
		/// The prices come from the store: the screen fills once they are known, and closes when the
		/// store cannot sell the pack.
		/// </summary>
		protected override void HandleDialogLoaded(Dialog dialog)
		{
			_view = dialog.GetComponent<BundlePackView>();
			BundlePacksManager manager = BundlePacksManager.Instance;
			manager.RequestProducts((product, baseProduct) =>
			{
				_view.Configure(new BundlePackConfig
				{
					controller = this,
					TimeLeft = manager.TimeLeft,
					ShouldShowTimer = manager.ShouldShowTimer,
					LabelInPlaceOfTimer = manager.LabelInPlaceOfTimer,
					OldPriceText = baseProduct != null ? baseProduct.PriceString : null,
					NewPriceText = product.PriceString,
					Title = manager.Title,
					DisplayedDiscount = manager.DisplayedDiscount
				});
				_items = _showAllItems ? manager.Items : new List<IBundlePackItem> { _item };
				_itemViewControllerPool.Refresh();
			}, Dismiss);
		}

		public override void OnViewDismiss(GameObject view)
		{
			_itemViewControllerPool.Clear();
			base.OnViewDismiss(view);
		}

		public void OnBuyButtonTapped()
		{
			StoreProductManager.Instance.PurchaseProduct(BundlePacksManager.Instance.Product, HandlePurchasePaid,
				error => UnityEngine.Debug.Log("Bundle pack purchase refused: " + error), () => { });
		}

		private void HandlePurchasePaid()
		{
			foreach (BundlePackContentMessage content in GameContextModel<BundlePacksInfoMessage, BundlePacksInfo>.Instance.Content)
			{
				new AppItemReward(content.itemId, content.quantity, true, false).Apply();
			}
			BundlePacksManager.Instance.MarkUserBundlePackAsPurchased();
			Dismiss();
			BundlePackPurchasedViewController.Present(new BundlePackPurchasedViewController(), ViewPresentation.Immediate);
		}

		public BundlePackItemViewController MakePoolableViewController(int index)
		{
			GameObject container = _view.ItemContainerAtIndex(index);
			if (container == null)
			{
				container = _view.ItemContainer;
			}
			return new BundlePackItemViewController(container, _items[index], BundlePacksManager.Instance.BundlePackItemTouchResponder);
		}

		public void ConfigurePoolableViewController(BundlePackItemViewController viewController, int index)
		{
			viewController.BundlePackItem = _items[index];
		}

		public int PoolCount
		{
			get { return _items.Count; }
		}
	}
}
