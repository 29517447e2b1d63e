using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// Download of an asset bundle through the asset bundle cache.
	/// </summary>
	public class AssetBundleDownload : Download
	{
		private const int kDefaultVersion = 1;
		private const int kNoVersion = -1;

		private int _version;
		private Hash128 _hash;

		public AssetBundleDownload(string url, int version = kDefaultVersion) : base(url)
		{
			_version = version;
		}

		public AssetBundleDownload(string url, Hash128 hash) : base(url)
		{
			// -1 marks hash-based caching, so CreateRequest picks the Hash128 overload.
			_version = kNoVersion;
			_hash = hash;
		}

		public Hash128 Hash
		{
			get
			{
				return _hash;
			}
		}

		public override int BytesDownloaded
		{
			// Always 0, so the cache download gives no byte count for throttling.
			get
			{
				// We do not have any bytesDownloaded, and cannot throttle Downloads
				return 0;
			}
		}

		protected override WWW CreateRequest(string url)
		{
			if (_version == kNoVersion)
			{
				return WWW.LoadFromCacheOrDownload(url, _hash);
			}
			return WWW.LoadFromCacheOrDownload(url, _version);
		}
	}
} 
