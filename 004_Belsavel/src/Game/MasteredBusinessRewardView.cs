using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Game.Items;
using Belsavel.Items;
using Belsavel.Loot;
using Belsavel.Tutorials;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
	/// <summary>
	/// The rewards of a mastered business: each crate's rewards, and the permits earned.
	/// </summary>
	public class BusinessMasteryLootDrops : List<List<IReward>>
	{
		/// <summary>
		/// Shows the loot of the business's mastery (the loot entry "mastery_" and the mastered
		/// item's id): the permits apart, the rest in one crate.
		/// </summary>
		public static void PresentMasteryRewards(BusinessCellBehaviour business)
		{
			Dictionary<int, int> loot = LootEntryList.Instance == null ? new Dictionary<int, int>() : LootEntryList.Instance.ItemsForEntry("mastery_" + business.AppCell.ItemId);
			if (loot.Count == 0)
			{
				return;
			}
			var crate = new List<IReward>();
			var permits = new List<IReward>();
			foreach (KeyValuePair<int, int> item in loot)
			{
				IReward reward = LootDropManager.MakeReward(item.Key, item.Value);
				(ItemFactory.LoadById<IAppItem>(item.Key).IsPermit ? permits : crate).Add(reward);
			}
			var crates = new BusinessMasteryLootDrops();
			var permitDrops = new BusinessMasteryLootDrops();
			if (crate.Count > 0)
			{
				crates.Add(crate);
			}
			if (permits.Count > 0)
			{
				permitDrops.Add(permits);
			}
			MasteredBusinessRewardViewController.Present(new MasteredBusinessRewardViewController(crates, permitDrops), ViewPresentation.Background);
		}
	}

	/// <summary>
	/// What the mastered-business reward dialog asks its controller.
	/// </summary>
	public interface IMasteredBusinessRewardViewDelegate
	{
		BusinessMasteryLootDrops Crates { get; }
		BusinessMasteryLootDrops Permits { get; }
		string PermitThumbnail { get; }
		void ShowPrizes(int crateIndex, Vector3 startPos, GameObject[] rows);
		void TriggerCollectRewardCallback();
		void OnPermitIntroTriggered();
		void ShowFlyingPermit(RectTransform source);
		void OnPermitCollectButtonTapped();
		void OnCloseButtonTapped();
	}

	/// <summary>
	/// What a crate's prize cell asks its controller.
	/// </summary>
	public interface IMysteryBoxRewardDelegate
	{
		string ImageUrl { get; }
		int Quantity { get; }
		Vector3 LootDropStartPos { get; }
		void OnTapped();
	}

	/// <summary>
	/// The mastered-business reward dialog: the crates are opened one at a time, which grants
	/// their prizes (held back on the HUD until they land there), coming out in two rows;
	/// collecting flies them to the HUD. Then the permits earned show, granted likewise, and
	/// collecting them opens the market at what they allow to buy.
	/// </summary>
	public class MasteredBusinessRewardView : MonoBehaviour, IConfigurable<IMasteredBusinessRewardViewDelegate>
	{
		public const string kPermitTransform = "MASTERED_BUSINESS_PERMIT";

		[SerializeField] private RectTransform _crate;
		[SerializeField] private GameObject _upperPrizeRow;
		[SerializeField] private GameObject _lowerPrizeRow;
		[SerializeField] private GameObject _collectButton;
		[SerializeField] private GameObject _permitContainer;
		[SerializeField] private Image _permitImage;

		private IMasteredBusinessRewardViewDelegate _delegate;
		private int _crateIndex;

		/// <summary>
		/// The permit earned is registered for the permit tutorial's arrow to point at.
		/// </summary>
		private void Awake()
		{
			Registry<RectTransform>.Instance.Register(kPermitTransform, _permitImage.rectTransform);
		}

		private void OnDestroy()
		{
			Registry<RectTransform>.Instance.Unregister(kPermitTransform, _permitImage.rectTransform);
		}

		public void Configure(IMasteredBusinessRewardViewDelegate rewardDelegate)
		{
			_delegate = rewardDelegate;
		}

		/// <summary>
		/// Shows the first crate, closed.
		/// </summary>
		public void ShowBegin()
		{
			_crateIndex = 0;
			ShowNext();
		}

		public void OnCrateTapped()
		{
			Grant(_delegate.Crates[_crateIndex]);
			_crate.gameObject.SetActive(false);
			_collectButton.SetActive(true);
			_delegate.ShowPrizes(_crateIndex, _crate.position, new[] { _upperPrizeRow, _lowerPrizeRow });
		}

		public void OnCollectTapped()
		{
			_collectButton.SetActive(false);
			_delegate.TriggerCollectRewardCallback();
		}

		/// <summary>
		/// Once the crate's last prize is on its way, the next crate shows, else the permits, else
		/// the dialog closes.
		/// </summary>
		public void FlyingObjectLoaded(bool allPrizesCollected)
		{
			if (allPrizesCollected)
			{
				_crateIndex++;
				ShowNext();
			}
		}

		public void OnPermitCollectTapped()
		{
			TutorialManager.Instance.OnViewTapped(_permitImage.transform);
			_delegate.ShowFlyingPermit(_permitImage.rectTransform);
			_delegate.OnPermitCollectButtonTapped();
		}

		public void OnCloseTapped()
		{
			_delegate.OnCloseButtonTapped();
		}

		private static void Grant(List<IReward> rewards)
		{
			foreach (IReward reward in rewards)
			{
				reward.RemoveFromDisplayValue();
				reward.Apply();
			}
		}

		private void ShowNext()
		{
			_collectButton.SetActive(false);
			_crate.gameObject.SetActive(_crateIndex < _delegate.Crates.Count);
			_permitContainer.SetActive(_crateIndex >= _delegate.Crates.Count && _delegate.Permits.Count > 0);
			if (_crate.gameObject.activeSelf)
			{
				return;
			}
			if (_permitContainer.activeSelf)
			{
				_delegate.Permits.ForEach(Grant);
				_permitImage.AsyncLoadSprite(_delegate.PermitThumbnail);
				_delegate.OnPermitIntroTriggered();
			}
			else
			{
				_delegate.OnCloseButtonTapped();
			}
		}
	}
}
