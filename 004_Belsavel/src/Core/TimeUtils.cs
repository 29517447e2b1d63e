using System;
using UnityEngine;

namespace Belsavel.Core
{
	public static class TimeUtils
	{
		/// <summary>
		/// Seconds since the Unix epoch at the moment the clock was last set, less the engine's
		/// running time then; the clock runs with the engine's time.
		/// </summary>
		private static long _offset = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

		/// <summary>
		/// The game's clock, in Unix seconds.
		/// </summary>
		public static long Now
		{
			get { return _offset + (long)Time.realtimeSinceStartup; }
		}

		/// <summary>
		/// Sets the clock, as when the server's time is learned.
		/// </summary>
		public static void SetNow(long now)
		{
			_offset = now - (long)Time.realtimeSinceStartup;
		}

		/// <summary>
		/// A duration in its two largest units, e.g. "2h 5m", "4m 10s" or "30s".
		/// </summary>
		public static string FormatInShortHMS(int seconds)
		{
			TimeSpan time = TimeSpan.FromSeconds(Math.Max(0, seconds));
			if (time.TotalHours >= 1)
			{
				return string.Format("{0}h {1}m", (int)time.TotalHours, time.Minutes);
			}
			return time.Minutes > 0 ? string.Format("{0}m {1}s", time.Minutes, time.Seconds) : string.Format("{0}s", time.Seconds);
		}
	}
}
