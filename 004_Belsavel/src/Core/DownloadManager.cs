using System;
using System.IO;
using UnityEngine;

using Belsavel.Core.AssetManagement;
using Belsavel.Core.Initialization;

namespace Belsavel.Core
{
	/// <summary>
	/// Download manager.
	/// </summary>
	public class DownloadManager : Singleton<DownloadManager>
	{
		private const int kDefaultMaxActiveServerDownloads = 2;
		private const int kDefaultMaxActiveStreamingAssetDownloads = 50;
		private const string kDefaultBaseUrl = "";
		private const int kDefaultVersion = 1; // Always default to 1

		private bool _isPaused;

		private DownloadsContainer _downloads;
		private DownloadsContainer _streamingAssetsDownloads;

		[SerializeField]
		private string _baseUrl;

		public bool IsPaused
		{
			get
			{
				return _isPaused;
			}
		}

		public int MaxActiveServerDownloads
		{
			get
			{
				return kDefaultMaxActiveServerDownloads;
			}
		}

		public int MaxActiveStreamingAssetDownloads
		{
			get
			{
				return kDefaultMaxActiveStreamingAssetDownloads;
			}
		}

		/// <summary>
		/// The build environment chooses the host and path layout, and the OS name is appended
		/// last; for PROD_GLOBAL, for example, the game server name comes before "/images/" and the
		/// OS name follows it.
		/// </summary>
		public string ContentUrl
		{
			get
			{
				AppConfig appConfig = AppConfig.Instance;
				string osName = DeviceUtils.Instance.OSName;
				string contentUrl = string.Empty;

				// From build environment, get domain name - local, dev, qa, staging and live
				if (appConfig.Environment == BuildEnvironment.LOCAL_DEBUG || appConfig.Environment == BuildEnvironment.LOCAL_USER_LAND)
				{
					contentUrl = "content.working.qa.studio.example/images/" + appConfig.GameServerName + "/";
				}
				else if (appConfig.Environment == BuildEnvironment.PROD_GLOBAL)
				{
					contentUrl = "static.studio.example/" + appConfig.GameServerName + "/images/";
				}
				else if (appConfig.Environment == BuildEnvironment.QA_EXTERNAL)
				{
					contentUrl = appConfig.GameServerName + ".external-qa.studio.example" + "/images/";
				}
				else
				{
					contentUrl = "content." + appConfig.Domain + "/images/" + appConfig.GameServerName + "/";
				}

				return "https://" + contentUrl + osName;
			}
		}

		public string BaseUrl
		{
			get
			{
				// Caches ContentUrl on the first read when no value was serialized or assigned.
				// The URL is not recomputed afterward unless BaseUrl is set to null or empty.
				if (string.IsNullOrEmpty(_baseUrl))
				{
					_baseUrl = ContentUrl;
				}
				return _baseUrl;
			}
			set
			{
				_baseUrl = value;
			}
		}

		private void Awake()
		{
			_downloads = new DownloadsContainer(MaxActiveServerDownloads);
			_streamingAssetsDownloads = new DownloadsContainer(MaxActiveStreamingAssetDownloads);
		}

		private void OnDestroy()
		{
			_downloads.Cleanup();
			_streamingAssetsDownloads.Cleanup();
		}

		// @param fullPathToAsset is a path url 
		public DownloadRequest<T> DownloadAsset<T>(string fullPathToAsset, bool useBasePath = true) where T : class
		{
			string path = fullPathToAsset;
			if (useBasePath)
			{
				// Unlike PathToDownload, this makes no "://" check, so a caller passes useBasePath
				// false to use a complete URL.
				path = Path.Combine(BaseUrl, fullPathToAsset);
			}
			path = UrlEncodeSpaces(path);

			var download = new Download(path);
			return QueueDownload<T>(download);
		}

		public DownloadRequest<AssetBundle> DownloadAssetBundle(string fullPathToAssetBundle, int version = kDefaultVersion)
		{
			// An empty path returns a request that has already finished with an error; nothing is
			// queued.
			if (string.IsNullOrEmpty(fullPathToAssetBundle))
			{
				return new DownloadRequestError<AssetBundle>("Path is empty");
			}

			string path = PathToDownload(fullPathToAssetBundle);

			var download = new AssetBundleDownload(path, version);
			return QueueDownload<AssetBundle>(download);
		}

		public DownloadRequest<AssetBundle> DownloadAssetBundle(string fullPathToAssetBundle, Hash128 hash)
		{
			if (string.IsNullOrEmpty(fullPathToAssetBundle))
			{
				return new DownloadRequestError<AssetBundle>("Path is empty");
			}

			string path = PathToDownload(fullPathToAssetBundle);

			var download = new AssetBundleDownload(path, hash);
			return QueueDownload<AssetBundle>(download);
		}

		private DownloadRequest<T> QueueDownload<T>(Download download) where T : class
		{
			bool isStreamingAsset = download.Url.Contains("file://");
			
			DownloadRequest<T> output = null;
			if (isStreamingAsset)
			{
				output = _streamingAssetsDownloads.QueueDownload<T>(download);
			}
			else
			{
				output = _downloads.QueueDownload<T>(download);
			}
			// Queueing before starting lets the new download begin at once if its queue has a free
			// slot.
			StartNextDownload();
			
			return output;
		}

		// Whether the asset bundle is already in the cache
		public bool IsAssetBundleDownloaded(string assetBundleName, Hash128 hash)
		{
			// Checks the cache by the given string after encoding spaces, so the caller must pass
			// the same full URL that was used for the download.
			return Caching.IsVersionCached(UrlEncodeSpaces(assetBundleName), hash);
		}

		public bool IsAssetBundleDownloaded(string assetBundleName, int version)
		{
			return Caching.IsVersionCached(UrlEncodeSpaces(assetBundleName), version);
		}

		/// <summary>
		/// Only stops new downloads from starting; downloads already running go on.
		/// </summary>
		public void PauseDownloading()
		{
			_isPaused = true;
		}

		public void ResumeDownloading()
		{
			_isPaused = false;
			StartNextDownload();
		}

		private void StartNextDownload()
		{
			if (IsPaused)
			{
				return;
			}

			// Attempt to start the next download for both big and small downloads
			_downloads.StartNextDownload();
			_streamingAssetsDownloads.StartNextDownload();
		}

		private string PathToDownload(string fullPathToAssetBundle)
		{
			string url;
			
			// Legacy AssetManager passes in a base URL with the relative path appended
			// when it was pulling from the galaxy CDN path.  If there is a "://" it
			// either contains a full URL or a local file reference.
			if (fullPathToAssetBundle.Contains("://"))
			{
				url = fullPathToAssetBundle;
			}
			else
			{
				url = Path.Combine(BaseUrl, fullPathToAssetBundle);
			}
			
			url = UrlEncodeSpaces(url);
			return url;
		}

		// Unity doesn't automatically url encode spaces (found on staging server)
		private string UrlEncodeSpaces(string input)
		{
			// Null passes through unchanged; every space becomes %20, for example "a b" becomes
			// "a%20b".
			if (input == null) return input;
			return input.Replace(" ", "%20");
		}
	}
}
