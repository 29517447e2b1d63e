using System;

namespace Belsavel.Core
{
	/// <summary>
	/// The game's log, written through the engine's console.
	/// </summary>
	public static class Debug
	{
		public static void Log(object message)
		{
			UnityEngine.Debug.Log(message);
		}

		public static void LogWarning(string message)
		{
			UnityEngine.Debug.LogWarning(message);
		}

		public static void LogWarningFormat(string format, params object[] args)
		{
			UnityEngine.Debug.LogWarning(string.Format(format, args));
		}

		public static void LogError(string format, params object[] args)
		{
			UnityEngine.Debug.LogError(args.Length == 0 ? format : string.Format(format, args));
		}
	}

	/// <summary>
	/// The game's log by level.
	/// </summary>
	public static class Log
	{
		public static void Warning(string message)
		{
			UnityEngine.Debug.LogWarning(message);
		}
	}
}
