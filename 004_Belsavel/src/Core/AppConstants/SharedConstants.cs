using System.Collections.Generic;

namespace Belsavel.Core.AppConstants
{
	/// <summary>
	/// The constants every game shares, read from the shared part of the app constants the server
	/// sends under "AppConstants".
	/// </summary>
	public class SharedConstants : GameContextModel<ISharedConstants, SharedConstants>
	{
		public int TargetFrameRate
		{
			get { return Data.SharedConstants.targetFrameRate; }
		}

		public AssetQuality DeviceTier
		{
			get { return (AssetQuality)Data.SharedConstants.deviceTier; }
		}

		public int AntiAliasing
		{
			get { return Data.SharedConstants.antiAliasing; }
		}

		public bool DisableBugsnag
		{
			get { return Data.SharedConstants.disableBugsnag; }
		}

		public Dictionary<string, string> QualityTieredAssets
		{
			get { return Data.SharedConstants.qualityTieredAssets.data; }
		}
	}
}
