using System.Collections.Generic;
using System.Linq;
using Belsavel.Actions;
using Belsavel.BundlePacks;
using Belsavel.BundlePacks.UI;
using Belsavel.CellBoard;
using Belsavel.CurrencyShop;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// Told when a package of the currency shop is to be bought.
	/// </summary>
	public interface ICurrencyShopDelegate
	{
		void OnPurchasePressed(ICurrencyShopItem item, int index);
	}

	/// <summary>
	/// The bonus gems of the gem package at an index.
	/// </summary>
	public interface ICurrencyShopItemDataSource
	{
		int BonusAmount(int index);
	}

	/// <summary>
	/// The currency shop's dialog: the cells of its packages go in the item container.
	/// </summary>
	public class CurrencyShopView : MonoBehaviour, IConfigurable<CurrencyShopViewController>
	{
		[SerializeField] private GameObject _itemContainer;

		private CurrencyShopViewController _controller;

		public GameObject ItemContainer
		{
			get { return _itemContainer; }
		}

		public void Configure(CurrencyShopViewController controller)
		{
			_controller = controller;
		}

		public void OnCloseTapped()
		{
			_controller.Dismiss();
		}
	}

	/// <summary>
	/// The currency shop: the bundle pack while one is on offer, the coin packages, bought with
	/// gems, then the gem packages, bought from the store. A package bought is confirmed; one the
	/// user cannot pay for gives nothing.
	/// </summary>
	public class CurrencyShopViewController : DialogViewController<CurrencyShopViewController>, ICurrencyShopDelegate, ICurrencyShopItemDataSource, IViewControllerPoolDelegate<CurrencyShopItemViewController>
	{
		public const string kCurrencyShopItemRectTransformRegistryPrefix = "CURRENCY_SHOP_ITEM_";
		private const string kItemPrefabName = "CurrencyShopItemCell";

		private readonly ViewControllerPool<CurrencyShopItemViewController> _itemViewControllerPool;
		private List<ICurrencyShopItem> _coinPackages = new List<ICurrencyShopItem>();
		private List<ICurrencyShopItem> _favorPackages = new List<ICurrencyShopItem>();
		private GameObject _itemContainer;
		private CurrencyShopBundlePackViewController _bundlePackViewController;

		public CurrencyShopViewController() : base("CurrencyShopDialog")
		{
			_itemViewControllerPool = new ViewControllerPool<CurrencyShopItemViewController>(this);
		}

		public static void Present(CurrencyShopViewController controller, ViewPresentation presentation)
		{
			PresentDialog(controller, presentation);
		}

		protected override void HandleDialogLoaded(Dialog dialog)
		{
			HUDStack.Instance.Push(HUDStack.State.Currency);
			_itemContainer = dialog.GetComponent<CurrencyShopView>().ItemContainer;
			if (BundlePacksManager.Instance.ShouldShowBundlePack())
			{
				_bundlePackViewController = new CurrencyShopBundlePackViewController(_itemContainer, this);
				_bundlePackViewController.Present();
			}
			CurrencyPackageFactory.GetFactory().GetCoinPackages(0, packages => _coinPackages = packages);
			CurrencyPackageFactory.GetFactory().GetFavorPackages(0, packages => _favorPackages = packages);
			_itemViewControllerPool.Refresh();
			IAPTrackUtils.LogCurrencyShopIAP(IAPTrackUtils.kActionViewed, IAPTrackUtils.kStatusSuccess, true, _favorPackages.Select(package => package.ProductId).ToList());
		}

		public override void OnViewDismiss(GameObject view)
		{
			_itemViewControllerPool.Clear();
			if (_bundlePackViewController != null)
			{
				_bundlePackViewController.Dismiss();
			}
			HUDStack.Instance.Remove(HUDStack.State.Currency);
			base.OnViewDismiss(view);
		}

		/// <summary>
		/// Buys the package. A gem package is bought from the store, an in-app purchase: its click
		/// and the store's answer go to the purchase funnel.
		/// </summary>
		public void OnPurchasePressed(ICurrencyShopItem item, int index)
		{
			bool isFavor = item.RewardType == CurrencyType.Favor;
			TrackPurchase(item, IAPTrackUtils.kActionBuyClicked, IAPTrackUtils.kStatusSuccess);
			item.Purchase(message =>
			{
				TrackPurchase(item, IAPTrackUtils.kActionResponseReceived, IAPTrackUtils.kStatusSuccess);
				var confirmation = new CurrencyShopConfirmationViewController(AppCurrencyShopUtil.GetCurrencyImagePath(item, index), item.RewardAmount, isFavor, () => { });
				CurrencyShopConfirmationViewController.Present(confirmation, ViewPresentation.Immediate);
			}, error =>
			{
				TrackPurchase(item, IAPTrackUtils.kActionResponseReceived, IAPTrackUtils.kStatusFailed);
				UnityEngine.Debug.Log("Currency shop purchase refused: " + error);
			}, () => TrackPurchase(item, IAPTrackUtils.kActionResponseReceived, IAPTrackUtils.kStatusCanceled));
		}

		private static void TrackPurchase(ICurrencyShopItem item, string action, string status)
		{
			if (item.RewardType == CurrencyType.Favor)
			{
				IAPTrackUtils.LogCurrencyShopIAP(action, status, false, null, item);
			}
		}

		/// <summary>
		/// The bundle pack's cell opens the pack's screen in place of the shop.
		/// </summary>
		public void OnBundlePackButtonPressed()
		{
			Dismiss();
			new BundlePackViewController(null, true).Present(ViewPresentation.Immediate);
		}

		public int BonusAmount(int index)
		{
			return BonusAmount(_favorPackages[index]);
		}

		/// <summary>
		/// The gems a package gives beyond its price, by its discount.
		/// </summary>
		public static int BonusAmount(ICurrencyShopItem package)
		{
			return package.RewardAmount * package.Discount / 100;
		}

		public CurrencyShopItemViewController MakePoolableViewController(int index)
		{
			bool isFavor = index >= _coinPackages.Count;
			int kindIndex = isFavor ? index - _coinPackages.Count : index;
			return new CurrencyShopItemViewController(_itemContainer, this, this, isFavor ? _favorPackages[kindIndex] : _coinPackages[kindIndex], kItemPrefabName, isFavor, kindIndex);
		}

		/// <summary>
		/// A cell keeps its package: the packages stay the same while the shop shows.
		/// </summary>
		public void ConfigurePoolableViewController(CurrencyShopItemViewController viewController, int index)
		{
		}

		public int PoolCount
		{
			get { return _coinPackages.Count + _favorPackages.Count; }
		}
	}

	/// <summary>
	/// Takes the user to where a currency is earned: the camera centres on the first building of
	/// the currency's source item, which is selected; with none on the board, the market opens at
	/// the item.
	/// </summary>
	public class GameActionGoToCurrencySource
	{
		private readonly int _currencyId;

		public GameActionGoToCurrencySource(int currencyId)
		{
			_currencyId = currencyId;
		}

		public void Execute()
		{
			int sourceItemId = CurrencyManager.Instance.GetCurrency(_currencyId).SourceItemId;
			Cell source = CellRegistry.Instance.Cells.FirstOrDefault(cell => cell.ItemId == sourceItemId);
			if (source == null)
			{
				new GameActionHighlightItemInMarket(sourceItemId, true).Execute();
				return;
			}
			new GameActionCenterCameraOnTransform(source.transform).Execute();
			Belsavel.InputHandling.SelectionManager.Instance.SelectObject(source.gameObject);
		}
	}
}
