using System;
using System.Collections.Generic;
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
		/// Hours, minutes and seconds, as 1:02:03.
		/// </summary>
		public static string FormatInHMS(int seconds)
		{
			return string.Format("{0}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
		}

		/// <summary>
		/// The time in words, in its two largest units that are not zero, as "1 day 2 hours" or
		/// "30 minutes".
		/// </summary>
		public static string FormatLongTimeString(int seconds)
		{
			int[] amounts = { seconds / 86400, seconds / 3600 % 24, seconds / 60 % 60, seconds % 60 };
			string[] units = { "day", "hour", "minute", "second" };
			var parts = new List<string>();
			for (int i = 0; i < amounts.Length && parts.Count < 2; i++)
			{
				if (amounts[i] > 0)
				{
					parts.Add(amounts[i] + " " + units[i] + (amounts[i] == 1 ? "" : "s"));
				}
			}
			return parts.Count == 0 ? "0 seconds" : string.Join(" ", parts);
		}

		/// <summary>
		/// A duration in its largest unit, rounded up, e.g. "3h", "5m" or "30s".
		/// </summary>
		public static string FormatShortTimeString(int seconds)
		{
			seconds = Math.Max(0, seconds);
			if (seconds >= 3600)
			{
				return string.Format("{0}h", (seconds + 3599) / 3600);
			}
			return seconds >= 60 ? string.Format("{0}m", (seconds + 59) / 60) : string.Format("{0}s", seconds);
		}

		/// <summary>
		/// Days, hours, minutes and seconds in two digits each, as 01:02:03:04; without days,
		/// 02:03:04.
		/// </summary>
		public static string FormatTwoDigitDHMSString(int seconds)
		{
			TimeSpan time = TimeSpan.FromSeconds(Math.Max(0, seconds));
			string hms = string.Format("{0:00}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
			return time.Days > 0 ? string.Format("{0:00}:{1}", time.Days, hms) : hms;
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
