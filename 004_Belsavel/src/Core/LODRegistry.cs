using Belsavel.Core.AppConstants;

namespace Belsavel.Core
{
	/// <summary>
	/// Maps an asset name to the key its asset is listed under in the asset manifest: the variant
	/// the shared constants name for the device's quality tier, else the name itself.
	/// </summary>
	public class LODRegistry
	{
		public string GetAssetKey(string assetName)
		{
			string tieredAssetName = SharedConstants.IsAvailable() ? AssetRegistry.Instance.GetAssetName(assetName) : null;
			return string.IsNullOrEmpty(tieredAssetName) ? assetName : tieredAssetName;
		}
	}
}
