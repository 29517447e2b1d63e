/*
 * Drives the expansion slider for one AppExpansionSignBehaviour. It loads the reusable HUD view
 * named ExpansionSlider, configures AppExpansionView from its properties, and fills that view's
 * part container through a pool of PartsNeededItemViewController. Configure must set the sign
 * behaviour before Present, since the load callback uses it at once. The sign's preview is shown
 * while it is the configured target and is turned off when another sign replaces it or the slider
 * is dismissed. Buy-all, expand and info taps arrive from the view and act on the sign behaviour
 * or open other views.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.UI;
using Belsavel.Library;
using Belsavel.Items;
using Belsavel.Currency;
using Belsavel.InputHandling;
using Belsavel.Game;
using Belsavel.CellBoard;

namespace Belsavel.Expansion
{
	public class AppExpansionViewController : IContextualCellViewController, IConfigurable<MonoBehaviour>,
		IViewControllerPoolDelegate<PartsNeededItemViewController>, IViewEventSubscriber, IViewDismissSubscriber
	{
		private ReusableView _reusableSliderView = null;
		private AppExpansionView _expansionView = null;
		private ViewControllerPool<PartsNeededItemViewController> _partsNeededViewControllerPool;
		private AppExpansionSignBehaviour _expansionSignBehaviour = null;
		
		private ViewLoadRequest _viewLoadRequest = new ViewLoadRequest();

		public AppExpansionViewController()
		{
			_partsNeededViewControllerPool = new ViewControllerPool<PartsNeededItemViewController>(this);
		}

		public void Present()
		{
			ShowView();
		}

		public void Dismiss()
		{
			_viewLoadRequest.Cancel();
			
			if (_reusableSliderView != null)
			{
				_reusableSliderView.Hide();
			}
		}

		public void Configure(MonoBehaviour data)
		{
			// Switching to another sign turns off the old sign's preview first, so only the
			// current one shows it.
			if (_expansionSignBehaviour != null)
			{
				_expansionSignBehaviour.ShowPreview(false);
			}

			_expansionSignBehaviour = (AppExpansionSignBehaviour) data;
			_expansionSignBehaviour.ShowPreview(true);

			if (_reusableSliderView != null)
			{
				Refresh();
			}
		}

		public void OnViewDismiss(GameObject view)
		{
			// Clears the pooled part controllers and the preview, then drops the view references
			// so a later Configure does not refresh a dismissed view.
			_partsNeededViewControllerPool.Clear();

			if (_expansionSignBehaviour != null)
			{
				_expansionSignBehaviour.ShowPreview(false);
			}

			_reusableSliderView.UnsubscribeToViewEvents(this);
			_reusableSliderView = null;
			_expansionView = null;
		}

		private void ShowView()
		{
			_viewLoadRequest = ViewManagerRegistry
				.NamedViewManager("HUDViewManager")
				.ReuseOrCreate<ReusableView>("ExpansionSlider", 
					reusableView =>
					{
						// The load callback stores the view, resets the sign and configures the
						// view before subscribing and showing it. The parts list is filled later,
						// when the view reports the start of its show through OnViewShowBegin.
						_reusableSliderView = reusableView;
						_expansionView = reusableView.GetComponent<AppExpansionView>();
						_expansionSignBehaviour.Reset();
						_expansionSignBehaviour.ShowPreview(true);
						_expansionView.Configure(this);
					
						CoreLoopTrackUtils.LogCore("GameActions", "Tap", "Expansion", !IsLocked ? "Expansion Parts UI" : "Expansion Locked", 
							_expansionSignBehaviour.ExpansionId.ToString(), string.Empty, string.Empty);
					
						_expansionView.GetOrAddComponent<AndroidBackDefaultHideBehavior>();

						_reusableSliderView.SubscribeToViewEvents(this);
						_reusableSliderView.Show();

					});
		}

		private void Refresh()
		{
			_expansionSignBehaviour.Reset();
			_expansionView.Configure(this);
			RefreshPartsNeededViewControllers();
		}

		#region IViewControllerPoolDelegate

		/// <summary>
		/// Needs _expansionView, so the pool may only be refreshed after the view has loaded. Each
		/// item controller is placed in the view's PartContainer.
		/// </summary>
		public PartsNeededItemViewController MakePoolableViewController(int index)
		{
			PartsNeededItemViewController partsNeededItemViewController = new PartsNeededItemViewController(_expansionView.PartContainer,
				                                                              _expansionSignBehaviour.ExpansionItems[index],
				                                                              "PartsNeededItemNoButtonsCell");
			return partsNeededItemViewController;
		}

		public void ConfigurePoolableViewController(PartsNeededItemViewController viewController, int index)
		{
			viewController.Part = _expansionSignBehaviour.ExpansionItems[index];
		}
		
		public int PoolCount
		{
			// Zero while locked, so refreshing a locked slider builds no part cells.
			get { return !IsLocked ? _expansionSignBehaviour.ExpansionItems.Count : 0; }
		}
		
		public void RefreshPartsNeededViewControllers()
		{
			_partsNeededViewControllerPool.Refresh();
		}

		#endregion /IViewControllerPoolDelegate

		public bool IsLocked
		{
			// Locked when either requirement is unmet; both must hold to unlock.
			get { return !MeetsPopulationRequirement || !MeetsCityHallLevelRequirement; }
		}

		public bool MeetsPopulationRequirement
		{
			get 
			{ 
				AppItemSummaries itemSummaries = GameContextModel<ItemSummariesMessage, AppItemSummaries>.Instance;
				return itemSummaries.Population.TotalValue >= RequiredPopulation; 
			}
		}

		public bool MeetsCityHallLevelRequirement
		{
			get 
			{ 
				AppUserInfo userInfo = GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance;
				return userInfo.CityHallLevel >= RequiredCityHallLevel; 
			}
		}

		public int RequiredPopulation
		{
			get 
			{ 
				return _expansionSignBehaviour.RequiredPopulation;
			}
		}

		public int RequiredCityHallLevel
		{
			get 
			{ 
				return _expansionSignBehaviour.RequiredCityHallLevel;
			}
		}

		public string ExpansionTitle
		{
			get 
			{ 
				AppStrings stringRegistry = GameContextModel<AppStringsMessage, AppStrings>.Instance;
				return stringRegistry.StringForKey("EXPANSION_SLIDER:HEADER");
			}
		}

		public int BuyAllCost
		{
			get { return _expansionSignBehaviour.BuyAllMissingPartsFavorCost; }
		}

		public bool NeedsParts
		{
			// A zero buy-all cost means no parts are missing, and the view shows the expand button
			// instead.
			get { return BuyAllCost > 0; }
		}

		public bool AllPartsUnlocked
		{
			get { return _expansionSignBehaviour.ExpansionItems.AllPartsUnlocked; }
		}

		public bool NeedsOnlyCurrency
		{
			get { return _expansionSignBehaviour.ExpansionItems.NeedsOnlyCurrency; }
		}

		public void OnBuyAllTapped()
		{
			// A successful purchase refreshes the slider. If the purchase fails and the player
			// lacks enough gems, a gem upsell for the full cost opens, with HandleGemPurchase as
			// its callback to reselect the expansion. Any other failure leaves the slider as it
			// is.
			if (_expansionSignBehaviour.BuyMissingParts())
			{
				Refresh();
			}
			else if (!CurrencyManager.Instance.CheckIfUserCanAfford(BuyAllCost, CurrencyType.Gem))
			{
				AppUpsellManager.Instance.DisplayGemUpsell(BuyAllCost, null, HandleGemPurchase);
			}
		}

		public void HandleGemPurchase()
		{
			GameObject activeExpansion = BoardExpansionFeature.GetActiveExpansionWithExpansionId(_expansionSignBehaviour.ExpansionId);
			SelectionManager.Instance.SelectObject(activeExpansion);
		}

		public void OnExpandTapped()
		{
			_reusableSliderView.Hide();

			_expansionSignBehaviour.StartExpansion();
		}

		public void OnInfoTapped()
		{
			PartsInfoViewController.Present(new PartsInfoViewController(), ViewPresentation.Immediate);
		}
	}
}
