/*
 * Renders the expansion slider for an AppExpansionViewController as either a locked panel or an
 * unlocked panel. The locked panel lists the population and city hall requirements, and the
 * unlocked panel offers buy-all or expand-now. Configure reads every value from the controller and
 * picks the panels, and taps on the buttons are forwarded back to it. A ViewShowHideHelper added
 * in Awake reports when the view begins showing, and at that point the controller is asked to
 * rebuild the parts list inside PartContainer.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.Game;
using Belsavel.Items;
using Belsavel.Currency;

namespace Belsavel.Expansion
{
	public class AppExpansionView : MonoBehaviour, IConfigurable<AppExpansionViewController>, IViewEventSubscriber, IViewShowBeginSubscriber
	{
		[SerializeField] private GameObject _unlockedView;
		[SerializeField] private GameObject _lockedView;
		
		[SerializeField] private GameObject _buyAllView;
		[SerializeField] private GameObject _expandNowView;
		[SerializeField] private GameObject _partsInfoView;

		[SerializeField] private GameObject _populationRequirementView;
		[SerializeField] private GameObject _cityHallRequirementView;
		[SerializeField] private GameObject _meetsRequiredCityHallLevelView;
		[SerializeField] private GameObject _meetsRequiredPopulationView;

		[SerializeField] private GameObject _partContainer;

		[SerializeField] private FontController _requiredCityHallLevelText;
		[SerializeField] private FontController _requiredPopulationText;
		
		[SerializeField] private FontController _buyAllCostText;
		[SerializeField] private FontController _headerText;

		[SerializeField] private Button _buyAllButton;

		private AppExpansionViewController _controller;

		/// <summary>
		/// Parent object for the part item cells the controller creates.
		/// </summary>
		public GameObject PartContainer
		{
			get { return _partContainer; }
		}

		void Awake()
		{
			this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
		}

		void OnDestroy()
		{
			GetComponent<ViewShowHideHelper>().Unsubscribe(this);
		}

		public void Configure(AppExpansionViewController data)
		{
			_controller = data;

			_headerText.text = _controller.ExpansionTitle;
			
			_lockedView.SetActive(_controller.IsLocked);
			_unlockedView.SetActive(!_controller.IsLocked);

			if (_controller.IsLocked)
			{
				// A requirement row is shown only when its value is above zero. The check-mark
				// views show whether the player already meets each requirement.
				_populationRequirementView.SetActive(_controller.RequiredPopulation > 0);
				_cityHallRequirementView.SetActive(_controller.RequiredCityHallLevel > 0);
				
				_requiredPopulationText.text = _controller.RequiredPopulation.ToString("n0");
				_requiredCityHallLevelText.text = _controller.RequiredCityHallLevel.ToString("n0");
				
				_meetsRequiredCityHallLevelView.SetActive(_controller.MeetsCityHallLevelRequirement);
				_meetsRequiredPopulationView.SetActive(_controller.MeetsPopulationRequirement);
			} 
			else 
			{
				ShowBuyAllButtonOrExpandButton();
			}
		}

		public void OnViewShowBegin(GameObject view)
		{
			// Before Configure has run, or while locked, there is no parts list to rebuild.
			if (_controller != null && !_controller.IsLocked)
			{
				_controller.RefreshPartsNeededViewControllers();
			}
		}

		private void ShowBuyAllButtonOrExpandButton()
		{
			// Parts are needed when the buy-all cost is above zero; then buy-all is offered, and
			// the parts info view appears unless only currency is missing. With no cost left, the
			// expand-now view replaces both.
			if (_controller.NeedsParts)
			{
				_buyAllView.SetActive(true);
				_expandNowView.SetActive(false);
				_partsInfoView.SetActive(!_controller.NeedsOnlyCurrency);

				_buyAllCostText.text = CurrencyManager.Instance.FormatCurrencyString(_controller.BuyAllCost);
				
				// Buy-all can be pressed, and its tween plays, only once every part is unlocked.
				_buyAllButton.interactable = _controller.AllPartsUnlocked;

				if (_controller.AllPartsUnlocked)
				{
					_buyAllButton.GetComponent<TweenController>().Play();
				}
			} 
			else 
			{
				_buyAllView.SetActive(false);
				_expandNowView.SetActive(true);
				_partsInfoView.SetActive(false);
			}
		}

		public void OnBuyAllTapped()
		{
			_controller.OnBuyAllTapped();
		}

		public void OnExpandTapped()
		{
			_controller.OnExpandTapped();
		}

		public void OnInfoTapped()
		{
			_controller.OnInfoTapped();
		}
	}
}
