using UnityEngine;

using Belsavel.Protobuf;
using System;

namespace Belsavel.Core
{
	/// <summary>
	/// Container to hold meta information about an asset.  This also will know how to convert an
	/// AssetMetaInfoMessage into itself.
	/// </summary>
	[Serializable]
	public class AssetMetaInfo
	{
		/// <summary>
		/// The name of the asset.
		/// </summary>
		public string assetName;

		/// <summary>
		/// The path of the asset which contains this asset.
		/// </summary>
		public string assetPath;

		/// <summary>
		/// The name of the asset bundle which will contain this asset
		/// </summary>
		public string bundleName;

		/// <summary>
		/// The location of the asset bundle which will contain the asset.
		/// </summary>
		public string bundleLocation;

		/// <summary>
		/// The version of the asset bundle on the server.
		/// </summary>
		public Version contentVersion;

		/// <summary>
		/// The MD5 of the asset.
		/// </summary>
		public byte[] md5;
		
		public AssetMetaInfo(string assetName, string assetPath, string bundleName, string bundleLocation, Version contentVersion, byte[] md5)
		{
			this.assetName = assetName;
			this.assetPath = assetPath;
			this.bundleName = bundleName;
			this.bundleLocation = bundleLocation;
			this.contentVersion = contentVersion;
			this.md5 = md5;
		}

	}

	/// <summary>
	/// Maps the "StreamingAssets:" prefix to a local path; any other location is returned
	/// unchanged.
	/// </summary>
	public static class AssetMetaInfoExtensions
	{
		private static string kStreamingAssetPathPrefix = "StreamingAssets:";

		public static string GetAssetBundleLocation(string bundleLocation)
		{
			if (bundleLocation.StartsWith(kStreamingAssetPathPrefix))
			{
				if (Application.isEditor)
				{
					return BundleLocationEditor(bundleLocation);
				}
				if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					return BundleLocationIOS(bundleLocation);
				}
				return BundleLocationAndroid(bundleLocation);
			}
			else
			{
				return bundleLocation;
			}
		}

		public static string BundleLocationEditor(string bundleLocation)
		{
			return bundleLocation.Replace(kStreamingAssetPathPrefix,
			                              "file://" + Application.streamingAssetsPath + "/" + DeviceUtils.kAndroidOsName);
		}
		
		public static string BundleLocationIOS(string bundleLocation)
		{
			return bundleLocation.Replace(kStreamingAssetPathPrefix,
			                              "file://" + Application.streamingAssetsPath + "/" + DeviceUtils.kiOSName);
		}
		
		public static string BundleLocationAndroid(string bundleLocation)
		{
			return bundleLocation.Replace(kStreamingAssetPathPrefix, 
			                              Application.streamingAssetsPath + "/" + DeviceUtils.kAndroidOsName);
		}
		
		/// <summary>
		/// Copies each field of the message one to one into the older AssetMetaInfo form.
		/// </summary>
		public static AssetMetaInfo CreateLegacyAssetMetaInfo(this AssetMetaInfoMessage message)
		{
			return new AssetMetaInfo(message.assetName,
			                         message.assetPath,
			                         message.bundleName,
			                         message.bundleLocation,
			                         message.contentVersion,
			                         message.md5);
		}
	}
}
