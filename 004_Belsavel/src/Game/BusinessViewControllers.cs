using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.InputHandling;
using Belsavel.Items;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
	/// <summary>
	/// The slider a selected business opens on the HUD, as its ContextualCellBehaviour presents it:
	/// given the business, it shows the slider, whose views are configured with it again after
	/// each action and each change of the business's order state, and hides it once the business
	/// is deselected.
	/// </summary>
	public abstract class BusinessViewController<TController> : IContextualCellViewController, IConfigurable<MonoBehaviour>, IViewEventSubscriber, IViewDismissSubscriber
		where TController : BusinessViewController<TController>
	{
		private readonly string _prefabName;
		private ViewLoadRequest _viewLoadRequest = new ViewLoadRequest();
		private ReusableView _slider;

		protected BusinessViewController(string prefabName)
		{
			_prefabName = prefabName;
		}

		public BusinessCellBehaviour Business { get; private set; }

		public string BusinessName
		{
			get { return ItemFactory.LoadById<IItem>(Business.AppCell.ItemId).Name; }
		}

		public void Configure(MonoBehaviour business)
		{
			Business = (BusinessCellBehaviour)business;
			Refresh();
		}

		public void Present()
		{
			Business.OrderStateChanged += Refresh;
			_viewLoadRequest = ViewManagerRegistry.NamedViewManager("HUDViewManager").ReuseOrCreate<ReusableView>(_prefabName, slider =>
			{
				_slider = slider;
				Refresh();
				_slider.SubscribeToViewEvents(this);
				_slider.Show();
			});
		}

		public void Dismiss()
		{
			_viewLoadRequest.Cancel();
			Business.OrderStateChanged -= Refresh;
			if (_slider != null)
			{
				_slider.Hide();
			}
		}

		public void OnViewDismiss(GameObject view)
		{
			_slider.UnsubscribeToViewEvents(this);
			_slider = null;
		}

		protected void Refresh()
		{
			if (_slider != null)
			{
				foreach (IConfigurable<TController> view in _slider.GetComponents<IConfigurable<TController>>())
				{
					view.Configure((TController)this);
				}
			}
		}
	}

	/// <summary>
	/// The order board of a business taking orders: its order is delivered from storage, or with
	/// the missing items bought with gems, sped up with gems while it waits, or discarded; it goes
	/// to the next or previous business. Short of gems, the gem upsell opens in its place, and the
	/// business is selected again once gems are bought.
	/// </summary>
	public class OrderBoardViewController : BusinessViewController<OrderBoardViewController>
	{
		public OrderBoardViewController() : base("OrderBoardSlider")
		{
		}

		public AppOrder Order
		{
			get { return Business.ActiveOrder; }
		}

		public void Deliver()
		{
			if (Order != null)
			{
				Business.DeliverOrder();
			}
			Refresh();
		}

		public void BuyMissingItemsAndDeliver()
		{
			if (Order != null && !Business.DeliverPartialOrder())
			{
				OfferGems(Business.BuyMissingItemsCost);
			}
			Refresh();
		}

		public void SpeedUp()
		{
			if (Order != null && !Business.SpeedUpOrder(null))
			{
				OfferGems(Business.SpeedUpCost(null));
			}
			Refresh();
		}

		public void Discard()
		{
			if (Order != null)
			{
				Business.DiscardOrder();
			}
			Refresh();
		}

		public void GoToNextBusiness()
		{
			Select(Business.GetNextBusiness());
		}

		public void GoToPreviousBusiness()
		{
			Select(Business.GetPreviousBusiness());
		}

		private void OfferGems(int cost)
		{
			if (!CurrencyManager.Instance.CheckIfUserCanAfford(cost, CurrencyType.Gems))
			{
				SelectionManager.Instance.Deselect();
				AppUpsellManager.Instance.DisplayGemUpsellWithCellReselect(cost, Business.CellId);
			}
		}

		private static void Select(BusinessCellBehaviour business)
		{
			if (business != null)
			{
				SelectionManager.Instance.SelectObject(business.gameObject);
			}
		}
	}

	/// <summary>
	/// The order board's view: the business, the items its order asks for against those in
	/// storage, the coins it pays, and its buttons, usable when their action is (with the gems
	/// it costs).
	/// </summary>
	public class OrderBoardView : MonoBehaviour, IConfigurable<OrderBoardViewController>
	{
		[SerializeField] private FontController _nameText;
		[SerializeField] private FontController _orderText;
		[SerializeField] private FontController _rewardText;
		[SerializeField] private Button _deliverButton;
		[SerializeField] private Button _buyMissingButton;
		[SerializeField] private FontController _buyMissingCostText;
		[SerializeField] private Button _speedUpButton;
		[SerializeField] private FontController _speedUpCostText;
		[SerializeField] private Button _discardButton;

		private OrderBoardViewController _controller;

		public void Configure(OrderBoardViewController controller)
		{
			_controller = controller;
			AppOrder order = controller.Order;
			bool ready = order != null && order.IsReady;
			_nameText.text = controller.BusinessName;
			_orderText.text = order == null ? string.Empty : string.Join(", ", order.BaseOrder.requirements.Select(requirement =>
				string.Format("{0} {1}/{2}", ItemFactory.LoadById<IItem>(requirement.itemId).Name, BoardStorageManager.Instance.GetNumberInStorage(requirement.itemId), requirement.quantity)));
			_rewardText.text = order == null ? string.Empty : CurrencyManager.Instance.FormatCurrencyString(order.BaseOrder.coinReward);
			_deliverButton.interactable = controller.Business.CanDeliverOrder();
			_buyMissingButton.interactable = ready && order.MissingItems.Count > 0;
			_buyMissingCostText.text = _buyMissingButton.interactable ? CurrencyManager.Instance.FormatCurrencyString(controller.Business.BuyMissingItemsCost) : string.Empty;
			_speedUpButton.interactable = order != null && !ready;
			_speedUpCostText.text = _speedUpButton.interactable ? CurrencyManager.Instance.FormatCurrencyString(controller.Business.SpeedUpCost(null)) : string.Empty;
			_discardButton.interactable = ready;
		}

		public void OnDeliverTapped()
		{
			_controller.Deliver();
		}

		public void OnBuyMissingTapped()
		{
			_controller.BuyMissingItemsAndDeliver();
		}

		public void OnSpeedUpTapped()
		{
			_controller.SpeedUp();
		}

		public void OnDiscardTapped()
		{
			_controller.Discard();
		}

		public void OnNextBusinessTapped()
		{
			_controller.GoToNextBusiness();
		}

		public void OnPreviousBusinessTapped()
		{
			_controller.GoToPreviousBusiness();
		}
	}

	/// <summary>
	/// The slider of a mastered business: it takes no more orders, and tells the revenue it brings
	/// the city hall each day.
	/// </summary>
	public class MasteredBusinessViewController : BusinessViewController<MasteredBusinessViewController>
	{
		public MasteredBusinessViewController() : base("MasteredBusinessSlider")
		{
		}
	}

	/// <summary>
	/// The mastered business's view: its name and its daily revenue.
	/// </summary>
	public class MasteredBusinessView : MonoBehaviour, IConfigurable<MasteredBusinessViewController>
	{
		[SerializeField] private FontController _nameText;
		[SerializeField] private FontController _dailyRevenueText;

		public void Configure(MasteredBusinessViewController controller)
		{
			_nameText.text = controller.BusinessName;
			_dailyRevenueText.text = CurrencyManager.Instance.FormatCurrencyString(controller.Business.DailyRevenueWhenMastered);
		}
	}
}
