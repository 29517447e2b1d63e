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
	}
}
