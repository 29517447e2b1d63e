namespace Belsavel.RewardedVideoAds
{
	using System.Collections.Generic;

	/// <summary>
	/// Where the game offers a rewarded video; the config maps each placement (by its number) to
	/// a reward sequence.
	/// </summary>
	public enum RewardedVideoAdsPlacement
	{
		None = 0,
		CurrencyShop = 1,
		TimedOrderSetCooldown = 2
	}

	/// <summary>
	/// The rewarded video settings: the placements, their reward sequences and the viewing limits.
	/// </summary>
	public interface IRewardedVideoAdsConfig
	{
		int BucketId { get; }
		List<RewardedVideoAdsLimiterMessage> Limiter { get; }
		int MaxInterval();
		bool IsPlacementAvailable(RewardedVideoAdsPlacement placement);
		void GrantRewardsForPlacement(RewardedVideoAdsPlacement placement, IRewardedVideoAdsRewardsGranter granter);
		RewardedVideoAdsRewardSequenceEntryMessage NextReward(RewardedVideoAdsPlacement placement);
	}

	/// <summary>
	/// The user's rewarded video history: how far through each sequence, and when videos were seen.
	/// </summary>
	public interface IRewardedVideoAdsUserViews
	{
		UserRewardedVideoAdsRewardSequenceDataMessage UserViewsForSequence(int sequenceId);
		int SecondsUntilNextVideo();
		void AddSeenVideoTimestamp(int time);
	}

	/// <summary>
	/// Tells whether the reward of a sequence entry can be given.
	/// </summary>
	public interface IRewardedVideoAdsRewardsManager
	{
		bool CanGrantReward(RewardedVideoAdsRewardSequenceEntryMessage sequenceEntry);
	}

	/// <summary>
	/// Gives the reward of a sequence entry for a video watched.
	/// </summary>
	public interface IRewardedVideoAdsRewardsGranter
	{
		void GrantRewards(RewardedVideoAdsRewardSequenceEntryMessage sequenceEntry, UserRewardedVideoAdsRewardSequenceDataMessage userViews, RewardedVideoAdsPlacement placement, int bucketId);
	}
}
