using System.Linq;
using Belsavel.CellBoard;
using Belsavel.CellBoard.ChangeEvents;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.InputHandling;
using Belsavel.Items;
using UnityEngine;

namespace Belsavel.Expansion
{
	/// <summary>
	/// The sign on land the user can expand onto. Tapped, it is selected, which opens its slider:
	/// while not started, the requirements and the parts to buy, then the expansion is started;
	/// while in progress, the time left and the speed-up; once grown, a tap finishes it.
	/// </summary>
	public class AppExpansionSignBehaviour : MonoBehaviour
	{
		private GameObject _preview;
		private ConstructablePartList _expansionItems;

		public int ExpansionId { get; private set; }

		/// <summary>
		/// The expansion's number: the starting land is the first.
		/// </summary>
		public int ExpansionNumber
		{
			get { return ExpansionId; }
		}

		private AppExpansionMessage Expansion
		{
			get { return (AppExpansionMessage)SharedExpansionList.Instance.GetExpansionById(ExpansionId); }
		}

		private UserExpansionMessage UserExpansion
		{
			get { return SharedBoard.Instance.UserExpansion(ExpansionId); }
		}

		public bool IsStarted
		{
			get { return UserExpansion != null; }
		}

		public ConstructablePartList ExpansionItems
		{
			get { return _expansionItems; }
		}

		public int RequiredPopulation
		{
			get { return Expansion.requiredPopulation; }
		}

		public int RequiredCityHallLevel
		{
			get { return Expansion.requiredCityHallLevel; }
		}

		public int BuyAllMissingPartsFavorCost
		{
			get { return _expansionItems.BuyAllFavorCost; }
		}

		public long Maturity
		{
			get { return Expansion.BaseExpansion.maturity; }
		}

		public long TimeLeft
		{
			get { return IsStarted ? System.Math.Max(0, UserExpansion.matureTime - TimeUtils.Now) : Maturity; }
		}

		public long TimeElapsed
		{
			get { return Maturity - TimeLeft; }
		}

		/// <summary>
		/// The gems to finish growing now, prorated by the time left.
		/// </summary>
		public int FertilizeCost
		{
			get { return CurrencyConverterFactory.GetConverter().ProratedFertilizeCost((int)Maturity, Expansion.BaseExpansion.fertilizeCost, (int)TimeLeft); }
		}

		public void Init(int expansionId)
		{
			ExpansionId = expansionId;
			name = "ExpansionSign" + expansionId;
			_preview = new GameObject("Preview");
			_preview.transform.SetParent(transform, false);
			_preview.SetActive(false);
			Reset();
		}

		/// <summary>
		/// Reads the expansion's parts again, and which slider the sign opens.
		/// </summary>
		public void Reset()
		{
			_expansionItems = new ConstructablePartList((Expansion.expansionItems ?? new System.Collections.Generic.List<ItemQuantityMessage>()).Select(item => new ConstructablePart(item.itemId, item.quantity)));
			if (IsStarted)
			{
				ContextualCellBehaviour.ChangeContextualCellBehaviour<AppExpansionProgressViewController>(this);
			}
			else
			{
				ContextualCellBehaviour.ChangeContextualCellBehaviour<AppExpansionViewController>(this);
			}
		}

		public void ShowPreview(bool show)
		{
			_preview.SetActive(show);
		}

		/// <summary>
		/// Buys the missing parts with gems; false when short of gems or a part is locked.
		/// </summary>
		public bool BuyMissingParts()
		{
			return _expansionItems.BuyAll(AppBuyAllItemsChangeEventSource.EXPANSION, ExpansionId);
		}

		/// <summary>
		/// Starts growing the land, taking the parts; false, taking nothing, once started, while
		/// the population or city hall level is short, or while a part is missing.
		/// </summary>
		public bool StartExpansion()
		{
			if (IsStarted || AppItemSummaries.Instance.Population.TotalValue < RequiredPopulation || AppUserInfo.Instance.CityHallLevel < RequiredCityHallLevel || !_expansionItems.Consume())
			{
				return false;
			}
			SharedBoard.Instance.UserExpansions.data[ExpansionId] = new UserExpansionMessage { expansionId = ExpansionId, matureTime = TimeUtils.Now + Maturity };
			ChangeEventController.Instance.AddChangeEvent(new AddExpansionChangeEventMessage(ExpansionId));
			Reset();
			return true;
		}

		/// <summary>
		/// Finishes growing at once for gems; nothing when it cannot be sped up or paid for.
		/// </summary>
		public void ExpansionFertilize()
		{
			UserExpansionMessage userExpansion = UserExpansion;
			int cost = FertilizeCost;
			if (userExpansion == null || !userExpansion.CanFertilize() || userExpansion.IsMature() || !CurrencyManager.Instance.SpendCurrency(cost, CurrencyType.Gems))
			{
				return;
			}
			userExpansion.Fertilize();
			ChangeEventController.Instance.AddChangeEvent(new FertilizeExpansionChangeEventMessage(ExpansionId, cost));
		}

		/// <summary>
		/// A grown expansion is finished by the tap; otherwise the tap opens the sign's slider.
		/// </summary>
		private void OnObjectTapEnded(TappableObject tappableObject)
		{
			UserExpansionMessage userExpansion = UserExpansion;
			if (userExpansion != null && userExpansion.IsMature())
			{
				SelectionManager.Instance.Deselect();
				BoardExpansionFeatureModel.CompleteExpansion(ExpansionId);
				return;
			}
			SelectionManager.Instance.Deselect();
			SelectionManager.Instance.SelectObject(gameObject);
		}
	}
}
