using System;
using System.Collections.Generic;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.CurrencyShop;
using Belsavel.Game.Items;
using Belsavel.InputHandling;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
	/// <summary>
	/// An upsell: the amount of a currency the user is short of, and the packages offered for it,
	/// each in a cell of the currency shop with its buy button, which buys it the controller's way.
	/// The dialog's view is a CurrencyUpsellView.
	/// </summary>
	public abstract class CurrencyUpsellViewController<TController> : DialogViewController<TController>, ICurrencyShopDelegate, ICurrencyShopItemDataSource,
		IViewControllerPoolDelegate<CurrencyShopItemViewController> where TController : CurrencyUpsellViewController<TController>
	{
		private const string kItemPrefabName = "CurrencyShopItemCell";

		private readonly ViewControllerPool<CurrencyShopItemViewController> _packageViewControllerPool;
		private GameObject _packageContainer;

		protected CurrencyUpsellViewController(string prefabName) : base(prefabName)
		{
			_packageViewControllerPool = new ViewControllerPool<CurrencyShopItemViewController>(this);
		}

		/// <summary>
		/// The packages offered, once the store has listed them.
		/// </summary>
		public List<ICurrencyShopItem> Packages { get; protected set; }

		public abstract void Purchase(ICurrencyShopItem package);

		protected override void HandleDialogLoaded(Dialog dialog)
		{
			_packageContainer = dialog.GetComponent<CurrencyUpsellView>().PackageContainer;
			_packageViewControllerPool.Refresh();
		}

		public override void OnViewDismiss(GameObject view)
		{
			_packageViewControllerPool.Clear();
			base.OnViewDismiss(view);
		}

		public void OnPurchasePressed(ICurrencyShopItem item, int index)
		{
			Purchase(item);
		}

		public int BonusAmount(int index)
		{
			return CurrencyShopViewController.BonusAmount(Packages[index]);
		}

		public CurrencyShopItemViewController MakePoolableViewController(int index)
		{
			return new CurrencyShopItemViewController(_packageContainer, this, this, Packages[index], kItemPrefabName, Packages[index].RewardType == CurrencyType.Favor, index);
		}

		/// <summary>
		/// A cell keeps its package: the packages stay the same while the dialog shows.
		/// </summary>
		public void ConfigurePoolableViewController(CurrencyShopItemViewController viewController, int index)
		{
		}

		public int PoolCount
		{
			get { return Packages == null ? 0 : Packages.Count; }
		}
	}

	/// <summary>
	/// Offers the gem packages that cover the gems the user is short of. A paid purchase is
	/// announced as OnPurchaseComplete, and the dialog's dismissal as OnPurchaseDismissed.
	/// </summary>
	public class NotEnoughGemsViewController : CurrencyUpsellViewController<NotEnoughGemsViewController>
	{
		public static event Action OnPurchaseComplete = delegate { };
		public static event Action OnPurchaseDismissed = delegate { };

		public NotEnoughGemsViewController(int gemsNeeded) : base("NotEnoughGemsDialog")
		{
			GemsNeeded = gemsNeeded;
		}

		public int GemsNeeded { get; private set; }

		public static void Present(NotEnoughGemsViewController controller, ViewPresentation presentation)
		{
			CurrencyPackageFactory.GetFactory().GetFavorPackages(controller.GemsNeeded, packages => controller.Packages = packages);
			PresentDialog(controller, presentation);
		}

		/// <summary>
		/// Buys a package; once paid, the purchase is announced and the dialog closes.
		/// </summary>
		public override void Purchase(ICurrencyShopItem package)
		{
			package.Purchase(productId =>
			{
				OnPurchaseComplete();
				Dismiss();
			}, error => IAPTrackUtils.LogGemUpsellIAP(IAPTrackUtils.kActionResponseReceived, IAPTrackUtils.kStatusFailed, false, null, package, 0, error), () => { });
		}

		public override void OnViewDismiss(GameObject view)
		{
			base.OnViewDismiss(view);
			OnPurchaseDismissed();
		}
	}

	/// <summary>
	/// Offers coin packages, bought with gems, that cover the coins the user is short of.
	/// </summary>
	public class NotEnoughCoinsViewController : CurrencyUpsellViewController<NotEnoughCoinsViewController>
	{
		private readonly Action _purchaseCompleteCallback;

		public NotEnoughCoinsViewController(int coinsNeeded, Action purchaseCompleteCallback) : base("NotEnoughCoinsDialog")
		{
			CoinsNeeded = coinsNeeded;
			_purchaseCompleteCallback = purchaseCompleteCallback;
		}

		public int CoinsNeeded { get; private set; }

		public static void Present(NotEnoughCoinsViewController controller, ViewPresentation presentation)
		{
			CurrencyPackageFactory.GetFactory().GetCoinPackages(controller.CoinsNeeded, packages => controller.Packages = packages);
			PresentDialog(controller, presentation);
		}

		/// <summary>
		/// Buys a package; once bought, the caller's callback runs and the dialog closes.
		/// </summary>
		public override void Purchase(ICurrencyShopItem package)
		{
			package.Purchase(message =>
			{
				if (_purchaseCompleteCallback != null)
				{
					_purchaseCompleteCallback();
				}
				Dismiss();
			}, error => { }, () => { });
		}
	}

	/// <summary>
	/// The upsell dialogs' view: the amount the user is short of, the container the package cells
	/// go in, and a close button.
	/// </summary>
	public class CurrencyUpsellView : MonoBehaviour, IConfigurable<NotEnoughGemsViewController>, IConfigurable<NotEnoughCoinsViewController>
	{
		[SerializeField] private FontController _amountNeededLabel;
		[SerializeField] private GameObject _packageContainer;

		private Action _close;

		public GameObject PackageContainer
		{
			get { return _packageContainer; }
		}

		public void Configure(NotEnoughGemsViewController controller)
		{
			Show(controller.GemsNeeded, controller.Dismiss);
		}

		public void Configure(NotEnoughCoinsViewController controller)
		{
			Show(controller.CoinsNeeded, controller.Dismiss);
		}

		public void OnCloseTapped()
		{
			_close();
		}

		private void Show(int amountNeeded, Action close)
		{
			_amountNeededLabel.text = CurrencyManager.Instance.FormatCurrencyString(amountNeeded);
			_close = close;
		}
	}

	/// <summary>
	/// The city hall's dialog: its level, upgrade and revenue; its buttons start the upgrade and
	/// speed it up with gems, and its info buttons show what the population and the mastery stars
	/// are for, in a tooltip beside the button.
	/// </summary>
	public class CityHallViewController : DialogViewController<CityHallViewController>
	{
		private CityHallInfoTooltipViewController _tooltip;

		public CityHallViewController(CityHallCellBehaviour cityHall) : base("CityHallDialog")
		{
			CityHall = cityHall;
		}

		public CityHallCellBehaviour CityHall { get; private set; }

		public static void Present(CityHallViewController controller, ViewPresentation presentation)
		{
			PresentDialog(controller, presentation);
		}

		public bool CanUpgrade
		{
			get { return CityHall.Model.CanUpgrade(CityHall.GetComponent<Cell>()); }
		}

		public bool CanSpeedUpUpgrade
		{
			get { return CityHall.Model.CanSpeedUpUpgrade(TimeUtils.Now); }
		}

		/// <summary>
		/// The gems the running upgrade's speed-up costs now.
		/// </summary>
		public int SpeedUpCost
		{
			get { return CityHall.Model.UpgradeFertilizeCost; }
		}

		public void Upgrade()
		{
			CityHall.UpgradeBuilding();
		}

		public void SpeedUpUpgrade()
		{
			CityHall.SpeedUpUpgrade();
		}

		/// <summary>
		/// Shows the population's or the mastery stars' tooltip beside the button, in place of the
		/// one shown.
		/// </summary>
		public void ShowInfoTooltip(RectTransform button, bool isPopulation)
		{
			DismissInfoTooltip();
			_tooltip = new CityHallInfoTooltipViewController(button, isPopulation);
			CityHallInfoTooltipViewController.Present(_tooltip);
		}

		public override void OnViewDismiss(GameObject view)
		{
			DismissInfoTooltip();
			base.OnViewDismiss(view);
		}

		private void DismissInfoTooltip()
		{
			if (_tooltip != null)
			{
				_tooltip.Dismiss();
				_tooltip = null;
			}
		}
	}

	/// <summary>
	/// The city hall dialog's buttons: the upgrade, usable while it can start, the speed-up with
	/// its gems, usable while the upgrade runs, and the info buttons.
	/// </summary>
	public class CityHallView : MonoBehaviour, IConfigurable<CityHallViewController>
	{
		[SerializeField] private Button _upgradeButton;
		[SerializeField] private Button _speedUpButton;
		[SerializeField] private FontController _speedUpCostLabel;
		[SerializeField] private RectTransform _populationInfoButton;
		[SerializeField] private RectTransform _masteryInfoButton;

		private CityHallViewController _controller;

		public void Configure(CityHallViewController controller)
		{
			_controller = controller;
			Refresh();
		}

		public void OnUpgradePressed()
		{
			_controller.Upgrade();
			Refresh();
		}

		public void OnSpeedUpPressed()
		{
			_controller.SpeedUpUpgrade();
			Refresh();
		}

		public void OnPopulationInfoPressed()
		{
			_controller.ShowInfoTooltip(_populationInfoButton, true);
		}

		public void OnMasteryInfoPressed()
		{
			_controller.ShowInfoTooltip(_masteryInfoButton, false);
		}

		private void Refresh()
		{
			_upgradeButton.interactable = _controller.CanUpgrade;
			_speedUpButton.interactable = _controller.CanSpeedUpUpgrade;
			_speedUpCostLabel.text = _speedUpButton.interactable ? CurrencyManager.Instance.FormatCurrencyString(_controller.SpeedUpCost) : string.Empty;
		}
	}

	/// <summary>
	/// The trading post's dialog.
	/// </summary>
	public class TradingViewController : DialogViewController<TradingViewController>
	{
		public TradingViewController() : base("TradingDialog")
		{
		}

		public static void Present(TradingViewController controller, ViewPresentation presentation)
		{
			PresentDialog(controller, presentation);
		}
	}

	/// <summary>
	/// Tells the user the trading post is locked until its city hall level.
	/// </summary>
	public class TradingLockedViewController : DialogViewController<TradingLockedViewController>
	{
		public TradingLockedViewController(IAppItem tradingPost) : base("TradingLockedDialog")
		{
			TradingPost = tradingPost;
		}

		public IAppItem TradingPost { get; private set; }

		public static void Present(TradingLockedViewController controller)
		{
			PresentDialog(controller, ViewPresentation.Immediate);
		}
	}

	/// <summary>
	/// A view controller that a selected cell opens, and that closes as the cell is deselected;
	/// it is given the cell's behaviour that chose it (IConfigurable of MonoBehaviour).
	/// </summary>
	public interface IContextualCellViewController
	{
		void Present();
		void Dismiss();
	}

	/// <summary>
	/// Which cell view controller selecting a cell opens, as the cell's behaviours set it while the
	/// cell's state changes: selecting the cell presents a new one, deselecting dismisses it.
	/// </summary>
	public class ContextualCellBehaviour : MonoBehaviour, ISelectionSubscriber
	{
		private IContextualCellViewController _viewController;

		public Type ViewControllerType { get; private set; }

		public MonoBehaviour Owner { get; private set; }

		public static void ChangeContextualCellBehaviour<T>(MonoBehaviour owner)
		{
			ContextualCellBehaviour contextual = owner.GetOrAddComponent<ContextualCellBehaviour>();
			contextual.ViewControllerType = typeof(T);
			contextual.Owner = owner;
		}

		public static void RemoveContextualCellBehaviour<T>(MonoBehaviour owner)
		{
			ContextualCellBehaviour contextual = owner.GetComponent<ContextualCellBehaviour>();
			if (contextual != null && contextual.ViewControllerType == typeof(T))
			{
				Destroy(contextual);
			}
		}

		public void OnManagedSelection()
		{
			if (!typeof(IContextualCellViewController).IsAssignableFrom(ViewControllerType))
			{
				return;
			}
			_viewController = (IContextualCellViewController)Activator.CreateInstance(ViewControllerType);
			IConfigurable<MonoBehaviour> configurable = _viewController as IConfigurable<MonoBehaviour>;
			if (configurable != null)
			{
				configurable.Configure(Owner);
			}
			_viewController.Present();
		}

		public void OnManagedDeselection()
		{
			if (_viewController != null)
			{
				_viewController.Dismiss();
				_viewController = null;
			}
		}

		public bool IsActive()
		{
			return isActiveAndEnabled;
		}
	}

	/// <summary>
	/// Marks a cell behaviour that works only while its cell reaches a road.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class RoadConnectionDependencyAttribute : Attribute
	{
		public RoadConnectionDependencyAttribute(bool dependsOnRoadConnection)
		{
			DependsOnRoadConnection = dependsOnRoadConnection;
		}

		public bool DependsOnRoadConnection { get; private set; }
	}
}
