using System;

namespace Belsavel.Core
{
	/// <summary>
	/// The app version data the server sends, with the client features it turns on.
	/// </summary>
	public class AppVersions : GameContextModel<AppVersionsMessage, AppVersions>
	{
		public bool SupportsFeature(string feature)
		{
			return Data.supportedFeatures != null && Array.IndexOf(Data.supportedFeatures, feature) >= 0;
		}
	}
}
