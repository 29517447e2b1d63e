namespace Belsavel.RewardedVideoAds
{
	using System;
	using Belsavel.Core;
	using Belsavel.Core.ChangeEvents;
	using Belsavel.Currency;
	using Belsavel.Game;
	using Belsavel.Items;
	using Belsavel.Stubs;

	/// <summary>
	/// Offers and shows rewarded videos: a video may be offered for a placement when the config
	/// has a reward to give for it, the viewing limits allow one now and the ad network has a
	/// video; once one is watched to its end, the view is counted and the placement's reward is
	/// given.
	/// </summary>
	public static class RewardedVideoAdsManager
	{
		public static bool CanShowVideo(RewardedVideoAdsPlacement placement)
		{
			return RewardedVideoAdsConfigFactory.GetRewardedVideoAdsConfig().IsPlacementAvailable(placement)
				&& RewardedVideoAdsUserViewsFactory.GetRewardedVideoAdsUserViews().SecondsUntilNextVideo() == 0
				&& RewardedVideoAdNetwork.IsVideoAvailable(placement.ToString());
		}

		/// <summary>
		/// Shows a video for the placement; onFinished hears whether it was watched, and so
		/// rewarded by the granter.
		/// </summary>
		public static void ShowVideo(RewardedVideoAdsPlacement placement, IRewardedVideoAdsRewardsGranter granter, Action<bool> onFinished)
		{
			if (!RewardedVideoAdsConfigFactory.GetRewardedVideoAdsConfig().IsPlacementAvailable(placement)
				|| RewardedVideoAdsUserViewsFactory.GetRewardedVideoAdsUserViews().SecondsUntilNextVideo() > 0)
			{
				onFinished(false);
				return;
			}
			JalneLioRewardedVideoAdsTracker.LogRewardedVideoAds(1, "Requested", placement.ToString(), null, false);
			RewardedVideoAdNetwork.ShowVideo(placement.ToString(), watched =>
			{
				JalneLioRewardedVideoAdsTracker.LogRewardedVideoAds(2, watched ? "Watched" : "NotWatched", placement.ToString(), null, false);
				if (watched)
				{
					RewardedVideoAdsUserViewsFactory.GetRewardedVideoAdsUserViews().AddSeenVideoTimestamp((int)TimeUtils.Now);
					RewardedVideoAdsConfigFactory.GetRewardedVideoAdsConfig().GrantRewardsForPlacement(placement, granter);
				}
				onFinished(watched);
			});
		}
	}

	/// <summary>
	/// The game's rewards for videos: gems, or items for storage. The server hears of each reward
	/// given.
	/// </summary>
	public class AppRewardedVideoAdsRewards : IRewardedVideoAdsRewardsManager, IRewardedVideoAdsRewardsGranter
	{
		public bool CanGrantReward(RewardedVideoAdsRewardSequenceEntryMessage sequenceEntry)
		{
			if (sequenceEntry == null || sequenceEntry.quantity <= 0)
			{
				return false;
			}
			return sequenceEntry.rewardType == RewardedVideoAdsRewardsManagerFactory.GEM_REWARD || ItemFactory.LoadById<ICellBoardItem>(sequenceEntry.rewardId).IsValid();
		}

		public void GrantRewards(RewardedVideoAdsRewardSequenceEntryMessage sequenceEntry, UserRewardedVideoAdsRewardSequenceDataMessage userViews, RewardedVideoAdsPlacement placement, int bucketId)
		{
			if (!CanGrantReward(sequenceEntry))
			{
				return;
			}
			if (sequenceEntry.rewardType == RewardedVideoAdsRewardsManagerFactory.GEM_REWARD)
			{
				CurrencyManager.Instance.AddCurrency(sequenceEntry.quantity, CurrencyType.Favor);
			}
			else
			{
				new AppItemReward(sequenceEntry.rewardId, sequenceEntry.quantity).Apply();
			}
			ChangeEventController.Instance.AddChangeEvent(new GrantRewardedVideoAdsRewardChangeEventMessage(sequenceEntry.sequenceId, sequenceEntry.sequenceIndex, (int)placement, bucketId));
		}
	}
}
