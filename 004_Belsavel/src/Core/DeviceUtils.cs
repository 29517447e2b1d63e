using UnityEngine;

namespace Belsavel.Core
{
	public class DeviceUtils
	{
		public const string kAndroidOsName = "Android";
		public const string kiOSName = "iOS";

		private static readonly DeviceUtils _instance = new DeviceUtils();

		public static DeviceUtils Instance
		{
			get { return _instance; }
		}

		/// <summary>
		/// The platform the game's content is built for, which names the folder of its asset
		/// bundles. This build runs as the Android player.
		/// </summary>
		public string OSName
		{
			get { return kAndroidOsName; }
		}

		/// <summary>
		/// Whether the game is laid out in portrait, as the screen is oriented.
		/// </summary>
		public static bool IsGamePortraitOrientation()
		{
			return Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown;
		}
	}
}
