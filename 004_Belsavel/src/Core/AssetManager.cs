using System.Collections;
using System.Collections.Generic;
using Belsavel.Core.GameContext;
using Belsavel.Core.Protobuf;
using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// Loads assets by name. The asset manifest gives each asset's bundle: the bundle and its
	/// dependencies are downloaded through DownloadManager and the asset is read from it ("Resources"
	/// assets are read from Resources). The manifest is made from the bundle manifest, downloaded
	/// from the content address at start, and the asset locations the server sends under
	/// "AssetManifest"; loads asked for before then wait as delayed requests. Prefab instances handed
	/// to PrefabGC are unloaded once none is left, while the server turns the "PrefabGC" feature on.
	/// </summary>
	public class AssetManager : Singleton<AssetManager>
	{
		private const string kResourcesLoaderName = "Resources";
		private const string kAssetManifestKey = "AssetManifest";
		private const string kAppVersionsKey = "AppVersions";

		private readonly LODRegistry _lodRegistry = new LODRegistry();
		private readonly PrefabGCManager _prefabGC = new PrefabGCManager();
		private readonly Dictionary<string, DownloadRequest<AssetBundle>> _pendingAssetBundleRequests = new Dictionary<string, DownloadRequest<AssetBundle>>();
		private readonly Dictionary<string, AssetBundle> _assetBundles = new Dictionary<string, AssetBundle>();
		private readonly Dictionary<string, string> _assetLoaderNames = new Dictionary<string, string>();
		private readonly List<DelayedAssetLoadRequest> _delayedRequests = new List<DelayedAssetLoadRequest>();

		private AssetBundleManifest _bundleManifest;
		private Dictionary<string, AssetMetaInfoMessage> _serverManifest;
		private AssetManifest _manifest;

		public LODRegistry LODRegistry
		{
			get { return _lodRegistry; }
		}

		public PrefabGCManager PrefabGC
		{
			get { return _prefabGC; }
		}

		private void Awake()
		{
			GameContextController.OnGameContextUpdated += HandleGameContextUpdated;
		}

		private IEnumerator Start()
		{
			// The bundle manifest sits in the bundle named after the platform, at the content address.
			DownloadRequest<AssetBundle> request = DownloadManager.Instance.DownloadAsset<AssetBundle>(DeviceUtils.Instance.OSName);
			yield return request;
			if (request.Error != null)
			{
				Debug.LogError("The asset bundle manifest failed to download: {0}", request.Error);
				yield break;
			}
			_bundleManifest = request.DownloadAsset.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
			UpdateManifest();
		}

		protected override void OnDestroy()
		{
			GameContextController.OnGameContextUpdated -= HandleGameContextUpdated;
			base.OnDestroy();
		}

		public AssetLoadRequest LoadAsset(string assetName)
		{
			if (_manifest == null)
			{
				var delayedRequest = new DelayedAssetLoadRequest(assetName, typeof(Object));
				_delayedRequests.Add(delayedRequest);
				return delayedRequest;
			}

			string assetKey = LODRegistry.GetAssetKey(assetName);
			AssetMetaInfoMessage meta = _manifest.AssetMetaInfoForAssetKey(assetKey);
			var request = new AssetLoadRequest();
			if (meta == null)
			{
				request.Finish(null, "The asset manifest has no asset " + assetKey);
				return request;
			}
			if (meta.bundleName == kResourcesLoaderName)
			{
				FinishLoad(request, assetKey, kResourcesLoaderName, Resources.Load(meta.assetPath));
				return request;
			}

			string[] dependencies = _manifest.AssetBundleDependencies(meta.bundleName);
			foreach (string dependency in dependencies)
			{
				LoadAssetBundle(dependency);
			}
			request = new AssetLoadRequest(LoadAssetBundle(meta.bundleName));
			StartCoroutine(LoadFromAssetBundle(request, assetKey, meta, dependencies));
			return request;
		}

		/// <summary>
		/// The name of the loader (the bundle, or "Resources") the asset under this key was loaded
		/// from, or null when it is not loaded.
		/// </summary>
		public string AssetLoaderNameFromAssetKey(string assetKey)
		{
			string loaderName;
			return assetKey != null && _assetLoaderNames.TryGetValue(assetKey, out loaderName) ? loaderName : null;
		}

		/// <summary>
		/// Forgets the loaded asset, and unloads its bundle once no other asset loaded from it is
		/// left. False when the asset is not loaded.
		/// </summary>
		public bool UnloadAsset(string assetName)
		{
			string assetKey = LODRegistry.GetAssetKey(assetName);
			string loaderName = AssetLoaderNameFromAssetKey(assetKey);
			if (loaderName == null)
			{
				return false;
			}
			_assetLoaderNames.Remove(assetKey);
			AssetBundle assetBundle;
			if (!_assetLoaderNames.ContainsValue(loaderName) && _assetBundles.TryGetValue(loaderName, out assetBundle))
			{
				assetBundle.Unload(true);
				_assetBundles.Remove(loaderName);
			}
			return true;
		}

		private void HandleGameContextUpdated(Dictionary<string, object> updatedKeys)
		{
			object message;
			if (updatedKeys.TryGetValue(kAssetManifestKey, out message))
			{
				_serverManifest = ((AssetMetaInfoDictionaryMessage)message).data;
				UpdateManifest();
			}
			if (updatedKeys.ContainsKey(kAppVersionsKey))
			{
				_prefabGC.StartCoroutines();
			}
		}

		/// <summary>
		/// Makes the manifest once both parts are in, then starts the loads that waited for it.
		/// </summary>
		private void UpdateManifest()
		{
			if (_bundleManifest == null || _serverManifest == null)
			{
				return;
			}
			_manifest = AssetManifestFactory.MakeAssetManifest(_bundleManifest);
			// The app ships no assets of its own, so there is no client manifest to merge.
			_manifest.UpdateLocationManifest(_serverManifest, new Dictionary<string, AssetMetaInfoMessage>());

			foreach (DelayedAssetLoadRequest delayedRequest in _delayedRequests)
			{
				// A canceled request reads as finished and is not started.
				if (!delayedRequest.IsFinished)
				{
					delayedRequest.DelayedLoadRequest = LoadAsset(delayedRequest.AssetName);
				}
			}
			_delayedRequests.Clear();
		}

		/// <summary>
		/// Starts downloading the bundle unless it is loaded or on its way, and gives its download
		/// (null once loaded).
		/// </summary>
		private DownloadRequest<AssetBundle> LoadAssetBundle(string assetBundleName)
		{
			DownloadRequest<AssetBundle> request;
			if (_pendingAssetBundleRequests.TryGetValue(assetBundleName, out request) || _assetBundles.ContainsKey(assetBundleName))
			{
				return request;
			}
			string location = _manifest.AssetBundleLocationForAssetBundleName(assetBundleName);
			request = DownloadManager.Instance.DownloadAssetBundle(location, _manifest.AssetBundleHash(assetBundleName));
			_pendingAssetBundleRequests[assetBundleName] = request;
			StartCoroutine(WaitForAssetBundle(assetBundleName, request));
			return request;
		}

		private IEnumerator WaitForAssetBundle(string assetBundleName, DownloadRequest<AssetBundle> request)
		{
			yield return request;
			_pendingAssetBundleRequests.Remove(assetBundleName);
			if (request.Error != null)
			{
				Debug.LogError("Asset bundle {0} failed to download: {1}", assetBundleName, request.Error);
				yield break;
			}
			_assetBundles[assetBundleName] = request.DownloadAsset;
		}

		private IEnumerator LoadFromAssetBundle(AssetLoadRequest request, string assetKey, AssetMetaInfoMessage meta, string[] dependencies)
		{
			yield return new WaitUntilAssetBundleLoadersProcessed(meta.bundleName, dependencies, _pendingAssetBundleRequests);
			AssetBundle assetBundle;
			if (!_assetBundles.TryGetValue(meta.bundleName, out assetBundle))
			{
				request.Finish(null, "Asset bundle " + meta.bundleName + " is not loaded");
				yield break;
			}
			FinishLoad(request, assetKey, meta.bundleName, assetBundle.LoadAsset(meta.assetPath));
		}

		private void FinishLoad(AssetLoadRequest request, string assetKey, string loaderName, Object asset)
		{
			if (asset == null)
			{
				request.Finish(null, loaderName + " has no asset " + assetKey);
				return;
			}
			_assetLoaderNames[assetKey] = loaderName;
			request.Finish(asset, null);
		}
	}
}
