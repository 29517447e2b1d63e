/*
 * Builds a plain AssetManifest from a bundle manifest, without location data.
 */
using UnityEngine;

namespace Belsavel.Core
{
	public static class AssetManifestFactory
	{
		public static AssetManifest MakeAssetManifest(AssetBundleManifest bundleManifest)
		{
			return new AssetManifest(bundleManifest);
		}
	}
}
