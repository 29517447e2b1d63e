/*
 * Tracks a player's rewarded-video viewing. The seen-video timestamps drive the rate limit in
 * SecondsUntilNextVideo, and per-sequence records hold the progress and cooldown start that
 * RewardedVideoAdsConfig reads and writes. The model registers itself with
 * RewardedVideoAdsUserViewsFactory when built; until then the factory hands out a null object that
 * logs and returns null or 0.
 */
namespace Belsavel.RewardedVideoAds
{
	using System;
	using System.Collections.Generic;
	using Belsavel.Core;
	using UnityEngine;
	using Debug = UnityEngine.Debug;

	public class NullRewardedVideoAdsUserViews : IRewardedVideoAdsUserViews
	{
		public NullRewardedVideoAdsUserViews() {
		}

		public UserRewardedVideoAdsRewardSequenceDataMessage UserViewsForSequence(int sequenceId)
		{
			LogConfigNotSet();
			return null;
		}

		public int SecondsUntilNextVideo()
		{
			LogConfigNotSet ();
			return 0;
		}

		public void AddSeenVideoTimestamp(int time)
		{
			LogConfigNotSet ();
		}

		private void LogConfigNotSet()
		{
			Debug.Log ("RewardedVideoAdsUserViews not set. Please use either the shared RewardedVideoAdsUserViews " +
				"or an AppRewardedVideoAdsUserViews that calls RewardedVideoAdsUserViewsFactory::SetRewardedVideoAdsUserViews");
		}
	}

	public class RewardedVideoAdsUserViews : Belsavel.Core.GameContextModel<RewardedVideoAdsUserViewsMessage>, IRewardedVideoAdsUserViews
	{
		public RewardedVideoAdsUserViews() {
			RewardedVideoAdsUserViewsFactory.SetRewardedVideoAdsUserViews (this);
		}

		/// <summary>
		/// Fills in missing collections after each data update, so the methods below can add to
		/// them without null checks.
		/// </summary>
		protected override void HandleDataUpdated(RewardedVideoAdsUserViewsMessage data)
		{
			if (Data.seenVideoTimestamps == null) {
				Data.seenVideoTimestamps = new List<int> ();
			}

			if (Data.sequences == null) {
				Data.sequences = new UserRewardedVideoAdsRewardSequenceDictionaryMessage ();
			}
		}

		private List<int> SeenVideoTimestamps
		{
			get
			{
				if (!HasData ()) {
					return null;
				}

				return Data.seenVideoTimestamps;
			}
		}

		/// <summary>
		/// Gets or creates the record for a sequence. A new record is stored in Data, so changes
		/// the caller makes to it are kept.
		/// </summary>
		public UserRewardedVideoAdsRewardSequenceDataMessage UserViewsForSequence(int sequenceId)
		{
			if (!HasData ()) {
				return null;
			}

			var views = Data.sequences.data.GetValueOrDefault(sequenceId);
			if (views == null) {
				views = new UserRewardedVideoAdsRewardSequenceDataMessage ();
				Data.sequences.data.Add (sequenceId, views);
			}

			return views;
		}

		public void AddSeenVideoTimestamp(int time)
		{
			if (!HasData ()) {
				return;
			}

			SeenVideoTimestamps.Add (time);
		}

		/// <summary>
		/// Returns how long to wait before another video, taking the largest wait over all limiter
		/// rules. Example: with a rule of 3 videos per 600 seconds, timestamps 700, 800 and 900,
		/// and now at 1000, the first timestamp inside the window (after 400) is 700 and three fall
		/// inside, so the wait is 700 + 600 - 1000 = 300. Rules with fewer than 1 video, or whose
		/// count is not yet reached, add nothing.
		/// </summary>
		public int SecondsUntilNextVideo()
		{
			if (!HasData ()) {
				return 0;
			}

			var configuration = RewardedVideoAdsConfigFactory.GetRewardedVideoAdsConfig ();
			int now = (int)Belsavel.Core.TimeUtils.Now;

			// Removes from the front only, and stops at the first timestamp still inside the
			// longest limiter window.
			while (SeenVideoTimestamps.Count > 0 && SeenVideoTimestamps [0] + configuration.MaxInterval () < now) {
				SeenVideoTimestamps.RemoveAt (0);
			}

			int waitTime = 0;
			for (int j = 0; j < configuration.Limiter.Count; j++) {
				int videos = configuration.Limiter[j].videos;
				int perSeconds = configuration.Limiter[j].seconds;

				if (videos < 1) {
					continue;
				}

				if (SeenVideoTimestamps.Count < videos) {
					continue;
				}

				int startIndex = -1;
				for (int k = 0; k < SeenVideoTimestamps.Count; k++) {
					if (SeenVideoTimestamps[k] > (now - perSeconds)) {
						startIndex = k;
						break;
					}
				}

				if (startIndex < 0 || (SeenVideoTimestamps.Count - startIndex) < videos) {
					continue;
				}

				waitTime = System.Math.Max(((SeenVideoTimestamps[startIndex] + perSeconds) - now), waitTime);
			}

			return waitTime;
		}
	}

	public class RewardedVideoAdsUserViewsFactory
	{
		private static IRewardedVideoAdsUserViews _rewardedVideoAdsUserViews;
		private static IRewardedVideoAdsUserViews _defaultRewardedVideoAdsUserViews;

		public static IRewardedVideoAdsUserViews GetRewardedVideoAdsUserViews()
		{
			if (_rewardedVideoAdsUserViews == null) {
				return GetDefaultRewardedVideoAdsUserViews();
			}

			return _rewardedVideoAdsUserViews;
		}

		private static IRewardedVideoAdsUserViews GetDefaultRewardedVideoAdsUserViews()
		{
			if (_defaultRewardedVideoAdsUserViews == null) {
				_defaultRewardedVideoAdsUserViews = new NullRewardedVideoAdsUserViews ();
			}

			return  _defaultRewardedVideoAdsUserViews;
		}

		public static void SetRewardedVideoAdsUserViews(IRewardedVideoAdsUserViews rewardedVideoAdsUserViews)
		{
			_rewardedVideoAdsUserViews = rewardedVideoAdsUserViews;
		}
	}
}
