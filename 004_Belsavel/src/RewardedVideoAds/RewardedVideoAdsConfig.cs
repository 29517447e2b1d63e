/*
 * Works out which reward a rewarded-video placement offers next and records each grant.
 * RewardedVideoAdsConfig reads placements and sequences from its Data and maps a placement to a
 * sequence. It walks that sequence using per-sequence view state from
 * RewardedVideoAdsUserViewsFactory, and a rewards manager chosen by the entry's rewardType decides
 * whether the entry can be granted. Static factories hold the active config and the managers, and
 * hand out logging null objects when none is set. The tracker turns one rewarded-video event into
 * an ordered list of strings for the JalneLio logger.
 */
namespace Belsavel.RewardedVideoAds
{
	using System;
	using System.Collections.Generic;
	using Belsavel.Core;
	using UnityEngine;
	using Debug = UnityEngine.Debug;

	/// <summary>
	/// Fallback used when no config has been registered. Its properties only store what is
	/// assigned, and every method logs a notice and returns an empty answer (0, false or null), so
	/// callers see nothing as available.
	/// </summary>
	public class NullRewardedVideoAdsConfig : IRewardedVideoAdsConfig
	{
		public NullRewardedVideoAdsConfig() {
		}

		public string AppId { get; set; }
		public string SecurityToken { get; set; }
		public string UserId { get; set; }

		public int BucketId { get; set; }
		public List<int> SeenVideoTimestamps { get; set; }
		public int ConditionGroupId { get; set; }
		public List<RewardedVideoAdsLimiterMessage> Limiter { get; set; }

		public int MaxInterval()
		{
			LogConfigNotSet();
			return 0;
		}

		public bool IsPlacementAvailable(RewardedVideoAdsPlacement placement)
		{
			LogConfigNotSet();
			return false;
		}

		public void GrantRewardsForPlacement(RewardedVideoAdsPlacement placement, IRewardedVideoAdsRewardsGranter granter)
		{
			LogConfigNotSet();
		}

		public RewardedVideoAdsRewardSequenceEntryMessage NextReward(RewardedVideoAdsPlacement placement)
		{
			LogConfigNotSet();
			return null;
		}

		private void LogConfigNotSet()
		{
			Debug.Log ("RewardedVideoAdsConfig not set. Please use either the shared RewardedVideoAdsConfig " +
				"or an AppRewardedVideoAdsConfig that calls RewardedVideoAdsConfigFactory::SetRewardedVideoAdsConfig");
		}
	}

	/// <summary>
	/// Building an instance registers it with RewardedVideoAdsConfigFactory, so the most recently
	/// built config replaces any earlier one as the active config.
	/// </summary>
	public class RewardedVideoAdsConfig : Belsavel.Core.GameContextModel<RewardedVideoAdsConfigMessage>, IRewardedVideoAdsConfig
	{
		public RewardedVideoAdsConfig()
		{
			RewardedVideoAdsConfigFactory.SetRewardedVideoAdsConfig(this);
		}

		/// <summary>
		/// Each property reads from Data and yields null or 0 until data has arrived.
		/// </summary>
		public string AppId
		{
			get
			{
				return Data != null ? Data.appId : null;
			}
		}

		public string SecurityToken
		{
			get
			{
				return Data != null ? Data.clientSecurityToken : null;
			}
		}

		public string UserId
		{
			get
			{
				return Data != null ? Data.userId : null;
			}
		}

		public int BucketId
		{
			get
			{
				return Data != null ? Data.bucketId : 0;
			}
		}

		public int ConditionGroupId
		{
			get
			{
				return Data != null ? Data.conditionGroupId : 0;
			}
		}

		public List<RewardedVideoAdsLimiterMessage> Limiter
		{
			get
			{
				return Data != null ? Data.limiter : null;
			}
		}

		/// <summary>
		/// Returns the longest limiter window in seconds: limiter entries of 60 and 3600 seconds
		/// give 3600, and an empty limiter list gives 0. SecondsUntilNextVideo uses this value to
		/// drop timestamps that are too old for any rule.
		/// </summary>
		public int MaxInterval()
		{
			int maxInterval = 0;
			for (int i = 0; i < Limiter.Count; i++) {
				maxInterval = System.Math.Max (Limiter [i].seconds, maxInterval);
			}

			return maxInterval;
		}

		/// <summary>
		/// A placement is available only when it maps to a sequence, that sequence yields a next
		/// entry, and the rewards manager chosen by the entry's rewardType agrees it can grant it.
		/// An unknown rewardType falls to the null manager, which answers false.
		/// </summary>
		public bool IsPlacementAvailable(RewardedVideoAdsPlacement placement)
		{
			RewardedVideoAdsRewardSequenceMessage sequenceForPlacement = SequenceForPlacement (placement);
			if (sequenceForPlacement == null) {
				return false;
			}

			var nextRewardEntry = NextReward (placement);
			if (nextRewardEntry == null) {
				return false;
			}

			var rewardsManager = RewardedVideoAdsRewardsManagerFactory.GetRewardedVideoAdsRewardsManager (nextRewardEntry);
			return rewardsManager.CanGrantReward (nextRewardEntry);
		}

		/// <summary>
		/// Moves the user's progress through the placement's sequence, then hands the entry to the
		/// granter. The view state is updated before granting, and it is updated even when granter
		/// is null.
		/// </summary>
		public void GrantRewardsForPlacement(RewardedVideoAdsPlacement placement, IRewardedVideoAdsRewardsGranter granter)
		{
			var sequenceForPlacement = SequenceForPlacement (placement);
			var videoReward = NextEntryForSequence (sequenceForPlacement);
			if (videoReward == null) {
				return;
			}

			var userViews = RewardedVideoAdsUserViewsFactory.GetRewardedVideoAdsUserViews ();
			var userViewsForSequence = userViews.UserViewsForSequence (sequenceForPlacement.sequenceId);
			// Storing the granted index is what makes NextEntryForSequence return the following
			// entry on the next call.
			userViewsForSequence.lastSequenceIndex = videoReward.sequenceIndex;

			// Granting the first entry of the sequence starts a new cooldown window. Until the
			// start time plus the cooldown has passed, later calls carry on along the sequence
			// instead of going back to its start.
			if (userViewsForSequence.lastSequenceIndex == sequenceForPlacement.rewards [0].sequenceIndex) {
				userViewsForSequence.startTimestamp = (int)Belsavel.Core.TimeUtils.Now;
			}

			if (granter != null) {
				granter.GrantRewards (videoReward, userViewsForSequence, placement, BucketId);
			}
		}

		public RewardedVideoAdsRewardSequenceEntryMessage NextReward(RewardedVideoAdsPlacement placement)
		{
			var sequenceForPlacement = SequenceForPlacement (placement);
			if (sequenceForPlacement == null) {
				return null;
			}

			return NextEntryForSequence(sequenceForPlacement);
		}

		/// <summary>
		/// Looks up the placement by its integer enum value, then looks up the sequence by that
		/// placement's sequenceId. Missing data, a missing map or a missing key gives null.
		/// </summary>
		private RewardedVideoAdsRewardSequenceMessage SequenceForPlacement(RewardedVideoAdsPlacement placement)
		{
			if (!HasData() || 
				Data.placements == null || Data.placements.data == null ||
				Data.sequences == null || Data.sequences.data == null) {
				return null;
			}

			var rewardPlacement = Data.placements.data.GetValueOrDefault ((int)placement);
			if (rewardPlacement == null) {
				return null;
			}

			return Data.sequences.data.GetValueOrDefault(rewardPlacement.sequenceId);
		}

		/// <summary>
		/// Picks the entry after the last one granted. With entries of sequenceIndex 0, 1 and 2 and
		/// a lastSequenceIndex of 1, it returns entry 2; with a lastSequenceIndex of 2 no entry is
		/// higher, so the last entry is returned again. Once the cooldown is over the walk restarts
		/// at the first entry, and an empty rewards list gives null.
		/// </summary>
		private RewardedVideoAdsRewardSequenceEntryMessage NextEntryForSequence(RewardedVideoAdsRewardSequenceMessage sequence)
		{
			if (sequence == null || sequence.rewards.Count < 1) {
				return null;
			}

			var userViews = RewardedVideoAdsUserViewsFactory.GetRewardedVideoAdsUserViews();
			var userViewsForSequence = userViews.UserViewsForSequence (sequence.sequenceId);

			if (IsPastCooldown (userViewsForSequence, sequence)) {
				return sequence.rewards[0];
			}

			for (int i = 0; i < sequence.rewards.Count; i++) {
				var entry = sequence.rewards [i];
				if ((userViewsForSequence == null && entry.sequenceIndex > 0) || (entry.sequenceIndex > userViewsForSequence.lastSequenceIndex)) {
					return entry;
				}
			}

			return sequence.rewards [sequence.rewards.Count - 1];
		}

		/// <summary>
		/// The cooldown counts as over when there is no view state, when startTimestamp is 0 (no
		/// sequence started), or when it has strictly passed: a start of 1000 with a cooldown of
		/// 3600 is over at 4601 but not at 4600.
		/// </summary>
		private bool IsPastCooldown(UserRewardedVideoAdsRewardSequenceDataMessage userViews, RewardedVideoAdsRewardSequenceMessage sequence)
		{
			if (userViews == null) {
				return true;
			}

			if (userViews.startTimestamp == 0) {
				return true;
			}

			if (userViews.startTimestamp + sequence.cooldown < Belsavel.Core.TimeUtils.Now) {
				return true;
			}

			return false;
		}
	}

	/// <summary>
	/// Holds the active config in static state. Until SetRewardedVideoAdsConfig is called, one
	/// lazily created null config is returned and reused.
	/// </summary>
	public class RewardedVideoAdsConfigFactory
	{
		private static IRewardedVideoAdsConfig _rewardedVideoAdsConfig;
		private static IRewardedVideoAdsConfig _defaultRewardedVideoAdsConfig;

		public static IRewardedVideoAdsConfig GetRewardedVideoAdsConfig()
		{
			if (_rewardedVideoAdsConfig == null) {
				return GetDefaultRewardedVideoAdsConfig();
			}

			return _rewardedVideoAdsConfig;
		}

		private static IRewardedVideoAdsConfig GetDefaultRewardedVideoAdsConfig()
		{
			if (_defaultRewardedVideoAdsConfig == null) {
				_defaultRewardedVideoAdsConfig = new NullRewardedVideoAdsConfig ();
			}

			return _defaultRewardedVideoAdsConfig;
		}

		public static void SetRewardedVideoAdsConfig(IRewardedVideoAdsConfig rewardedVideoAdsConfig)
		{
			_rewardedVideoAdsConfig = rewardedVideoAdsConfig;
		}
	}

	public class NullRewardedVideoAdsRewardsManager : IRewardedVideoAdsRewardsManager
	{
		public NullRewardedVideoAdsRewardsManager() {
		}

		public bool CanGrantReward(RewardedVideoAdsRewardSequenceEntryMessage sequenceEntry)
		{
			LogConfigNotSet();
			return false;
		}

		private void LogConfigNotSet()
		{
			Debug.Log ("RewardedVideoAdsRewardsManager not set. Please use either the shared RewardedVideoAdsRewardsManager " +
				"or an AppRewardedVideoAdsRewardsManager that calls RewardedVideoAdsRewardsManagerFactory::SetDefaultRewardedVideoAdsRewardsManager");
		}
	}

	public class RewardedVideoAdsRewardsManagerFactory
	{
		private static IRewardedVideoAdsRewardsManager _rewardedVideoAdsGemRewardsManager;
		private static IRewardedVideoAdsRewardsManager _rewardedVideoAdsItemRewardsManager;
		private static IRewardedVideoAdsRewardsManager _rewardedVideoAdsLootRewardsManager;
		private static IRewardedVideoAdsRewardsManager _defaultRewardedVideoAdsRewardsManager;

		public static String GEM_REWARD = "Gem";
		public static String ITEM_REWARD = "Item";
		public static String LOOT_REWARD = "Loot";

		/// <summary>
		/// Matches rewardType exactly against the Gem, Item and Loot names, and the match is
		/// case-sensitive, so "gem" matches nothing. No match, or a match whose manager was never
		/// set, returns the shared null manager.
		/// </summary>
		public static IRewardedVideoAdsRewardsManager GetRewardedVideoAdsRewardsManager(RewardedVideoAdsRewardSequenceEntryMessage sequenceEntry)
		{
			IRewardedVideoAdsRewardsManager rewardsManager = null;

			if (sequenceEntry.rewardType.Equals(GEM_REWARD)) {
				rewardsManager = _rewardedVideoAdsGemRewardsManager;
			} else if (sequenceEntry.rewardType.Equals(ITEM_REWARD)) {
				rewardsManager = _rewardedVideoAdsItemRewardsManager;
			} else if (sequenceEntry.rewardType.Equals(LOOT_REWARD)) {
				rewardsManager = _rewardedVideoAdsLootRewardsManager;
			}

			if (rewardsManager == null) {
				return GetDefaultRewardedVideoAdsRewardsManager ();
			}

			return rewardsManager;
		}

		private static IRewardedVideoAdsRewardsManager GetDefaultRewardedVideoAdsRewardsManager()
		{
			if (_defaultRewardedVideoAdsRewardsManager == null) {
				_defaultRewardedVideoAdsRewardsManager = new NullRewardedVideoAdsRewardsManager ();
			}

			return _defaultRewardedVideoAdsRewardsManager;
		}

		public static void SetRewardedVideoAdsGemsRewardsManager(IRewardedVideoAdsRewardsManager rewardedVideoAdsRewardsManager)
		{
			_rewardedVideoAdsGemRewardsManager = rewardedVideoAdsRewardsManager;
		}

		public static void SetRewardedVideoAdsItemRewardsManager(IRewardedVideoAdsRewardsManager rewardedVideoAdsRewardsManager)
		{
			_rewardedVideoAdsItemRewardsManager = rewardedVideoAdsRewardsManager;
		}

		public static void SetRewardedVideoAdsLootRewardsManager(IRewardedVideoAdsRewardsManager rewardedVideoAdsRewardsManager)
		{
			_rewardedVideoAdsLootRewardsManager = rewardedVideoAdsRewardsManager;
		}
	}

	/// <summary>
	/// Plain holder for the fields of one rewarded-video tracking event;
	/// ConstructArrayWithTrackData turns it into the string values that are sent.
	/// </summary>
	public class JalneLioRewardedVideoAdsTrackData : Belsavel.JalneLio.JalneLioTrackData
	{
		public JalneLioRewardedVideoAdsTrackData()
		{
		}

		public string ChannelName { get; set;}
		public int FunnelStep {get; set;}
		public string ViewName {get; set;}
		public string Action {get; set;}
		public string IncentiveType {get; set;}
		public int IncentiveItemId {get; set;}
		public int IncentiveAmount {get; set;}
		public int IncentiveLootId {get; set;}
		public bool WatchAgain {get; set;}
	}

	public class JalneLioRewardedVideoAdsTracker : Belsavel.JalneLio.JalneLioTracker
	{
		public const string kCatRewardedVideoAds = "com.belsavel.prod.rewardedVideoAdsV3";

		private List<string> _schemaArray = null;

		public override Type TrackDataClass
		{
			get
			{
				return typeof(JalneLioRewardedVideoAdsTrackData);
			}
		}

		/// <summary>
		/// Built once and then cached. The keys follow the same order as the values from
		/// ConstructArrayWithTrackData, so adding or moving a field means changing both lists
		/// together.
		/// </summary>
		public override List<string> SchemaKeyArray
		{
			get
			{
				if (this._schemaArray == null)
				{
					this._schemaArray = new List<string>()
					{
						"ChannelName",
						"FunnelStep",
						"ViewName",
						"Action",
						"IncentiveType",
						"IncentiveItemId",
						"IncentiveAmount",
						"IncentiveLootId",
						"watchAgain"
					};
				}

				return this._schemaArray;
			}
		}

		public override bool UseExtendedTrackId
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// The cast throws InvalidCastException for track data of any other type. Null strings
		/// become empty strings, numbers are converted with ToString, and WatchAgain becomes "True"
		/// or "False".
		/// </summary>
		public override List<string> ConstructArrayWithTrackData(Belsavel.JalneLio.JalneLioTrackData trackingData)
		{
			JalneLioRewardedVideoAdsTrackData trackData = (JalneLioRewardedVideoAdsTrackData)trackingData;

			return new List<string>()
			{
				trackData.ChannelName ?? string.Empty,
				trackData.FunnelStep.ToString(),
				trackData.ViewName ?? string.Empty,
				trackData.Action ?? string.Empty,
				trackData.IncentiveType ?? string.Empty,
				trackData.IncentiveItemId.ToString(),
				trackData.IncentiveAmount.ToString(),
				trackData.IncentiveLootId.ToString(),
				trackData.WatchAgain.ToString()
			};
		}

		/// <summary>
		/// The shorter overloads forward to the full one, filling the fields they don't take with
		/// null, 0 or false.
		/// </summary>
		public static void LogRewardedVideoAds(int funnelStep, string action)
		{
			LogRewardedVideoAds (null, funnelStep, action, null, 0, 0, 0, false);
		}

		public static void LogRewardedVideoAds(int funnelStep, string action, string channelName, string viewName, bool watchAgain)
		{
			LogRewardedVideoAds (channelName, funnelStep, action, null, 0, 0, 0, watchAgain, viewName);
		}

		public static void LogRewardedVideoAds(int funnelStep, string action, string incentiveType, int incentiveItemId, int incentiveAmount, int incentiveLootId)
		{
			LogRewardedVideoAds (null, funnelStep, action, incentiveType, incentiveItemId, incentiveAmount, incentiveLootId, false);
		}

		/// <summary>
		/// Gets a track-data object for the rewarded-video category from the logger singleton,
		/// fills every field and sends it; viewName is optional and defaults to null.
		/// </summary>
		public static void LogRewardedVideoAds(string channelName, int funnelStep, string action, string incentiveType, int incentiveItemId, int incentiveAmount, int incentiveLootId, bool watchAgain, string viewName = null)
		{
			var trackingData = Singleton<Belsavel.JalneLio.S8Logger>.Instance.GetTrackDataWithCategory<JalneLioRewardedVideoAdsTrackData>(kCatRewardedVideoAds);
			trackingData.ChannelName = channelName;
			trackingData.ViewName = viewName;
			trackingData.FunnelStep = funnelStep;
			trackingData.Action = action;

			trackingData.IncentiveType = incentiveType;
			trackingData.IncentiveItemId = incentiveItemId;
			trackingData.IncentiveAmount = incentiveAmount;
			trackingData.IncentiveLootId = incentiveLootId;
			trackingData.WatchAgain = watchAgain;

			trackingData.Send ();
		}
	}
}
