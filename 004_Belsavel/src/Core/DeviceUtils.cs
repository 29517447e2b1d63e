using UnityEngine;

namespace Belsavel.Core
{
	public class DeviceUtils
	{
		/// <summary>
		/// Whether the game is laid out in portrait, as the screen is oriented.
		/// </summary>
		public static bool IsGamePortraitOrientation()
		{
			return Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown;
		}

		/// <summary>
		/// Whether the device itself is held in portrait, as its sensor reads.
		/// </summary>
		public static bool IsDeviceRawDataPortraitOrientation()
		{
			return Input.deviceOrientation == DeviceOrientation.Portrait || Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown;
		}
	}
}
