using Belsavel.Core.Initialization;
using Belsavel.Core.Protobuf;
using Belsavel.Protobuf;

using System;
using System.Collections;
using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// Cleans the client asset bundle cache between releases.
	/// </summary>
	public class CleanClientAssetBundleCache : MonoBehaviour
	{
		private string _previousContentVersion = string.Empty;
		private long? _savedMaximumAvailableDiskSpace = null;
		private int? _savedExpirationDelay = null;
		private ProtobufCache<CleanClientAssetBundleCacheCacheMessage> _protobufCache;

		public static string CachePath
		{
			get
			{
				// Stores the content version that was current when the cache was last cleaned.
				return Application.persistentDataPath + "/shouldCleanClientAssetBundleCacheCacheMessage.pb";
			}
		}

		private void Awake()
		{
			_protobufCache = new ProtobufCache<CleanClientAssetBundleCacheCacheMessage>(CachePath);
			ReadCachedMessage();

			// A missing or empty saved version also triggers a clean, so the first launch always
			// clears the cache.
			if (IsContentVersionDifferent())
			{
				ForceCleanCache();
			}
		}

		private void ForceCleanCache()
		{
			SetLimits();
			// The limits are restored, and the version saved, only once Caching.ready is true; if
			// the app quits first, the next launch cleans again.
			StartCoroutine(WaitForAssetBundleCacheReady(() =>
			{
				UnsetLimits();
				WriteCachedMessage();
			}));
		}

		private IEnumerator WaitForAssetBundleCacheReady(Action callback)
		{
			while (!Caching.ready)
			{
				yield return null;
			}
			if (callback != null) callback();
		}
		
		private void ReadCachedMessage()
		{
			if (_protobufCache == null) return;
			CleanClientAssetBundleCacheCacheMessage message = _protobufCache.ReadFromCache();
			if (message != null)
			{
				_previousContentVersion = message.previousContentVersion;
			}
		}
		
		private void WriteCachedMessage()
		{
			if (_protobufCache == null) return;
			
			CleanClientAssetBundleCacheCacheMessage message = new CleanClientAssetBundleCacheCacheMessage(AppConfig.Instance.ContentVersion);
			_protobufCache.WriteToCache(message);
		}

		private bool IsContentVersionDifferent()
		{
			if (string.IsNullOrEmpty(_previousContentVersion) ||
			    _previousContentVersion != AppConfig.Instance.ContentVersion)
			{
				return true;
			}
			return false;
		}


		/// <summary>
		/// We need to clear the AssetBundle cache and the Caching mechanism does not allow
		/// us to do so at runtime.  Instead, we fool unity by changing the caching limits
		/// in order to force it to dump the cache.  This is done in Awake when the content version changed.
		/// </summary>
		private void SetLimits()
		{
			// The current limits are saved before being zeroed so UnsetLimits can put them back.
			_savedMaximumAvailableDiskSpace = Caching.maximumAvailableDiskSpace;
			_savedExpirationDelay = Caching.expirationDelay;

			Caching.maximumAvailableDiskSpace = 0;
			Caching.expirationDelay = 0;
		}

		private void UnsetLimits()
		{
			// Restores a limit only if it is still zero, so a value set by other code in the
			// meantime is not overwritten.
			if (_savedMaximumAvailableDiskSpace != null && Caching.maximumAvailableDiskSpace == 0)
			{
				Caching.maximumAvailableDiskSpace = (long)_savedMaximumAvailableDiskSpace;
				_savedMaximumAvailableDiskSpace = null;
			}
			if (_savedExpirationDelay != null && Caching.expirationDelay == 0)
			{
				Caching.expirationDelay = (int)_savedExpirationDelay;
				_savedExpirationDelay = null;
			}
		}
	}
}
