/*
 * A yield instruction that keeps a coroutine waiting while the named loader, or any of its
 * dependencies, still has an entry in a shared dictionary of pending requests. It stores the
 * caller's dictionary itself, so it sees entries that other code removes. The check runs again
 * every time keepWaiting is read.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// This will wait until this assetBundle and all of its dependencies have been downloaded.
	/// </summary>
	public class WaitUntilAssetBundleLoadersProcessed : CustomYieldInstruction
	{
		private Dictionary<string, DownloadRequest<AssetBundle>> _pendingAssetBundleRequests;

		private string _loaderName;
		private string[] _dependencyLoaderNames;

		public WaitUntilAssetBundleLoadersProcessed(
			string loaderName, string[] dependencyLoaderNames, Dictionary<string, DownloadRequest<AssetBundle>> pendingAssetBundleRequests)
		{
			_loaderName				= loaderName;
			_dependencyLoaderNames	= dependencyLoaderNames;
			_pendingAssetBundleRequests = pendingAssetBundleRequests;
		}

		private bool AllAssetBundlesLoaded
		{
			get
			{
				if (_pendingAssetBundleRequests.ContainsKey(_loaderName))
				{
					return false;
				}
				// With an empty dependency array, only the loader's own entry matters.
				foreach (var dependency in _dependencyLoaderNames)
				{
					if (_pendingAssetBundleRequests.ContainsKey(dependency))
					{
						return false;
					}
				}
				return true;
			}
		}

		public override bool keepWaiting
		{
			get
			{
				return !AllAssetBundlesLoaded;
			}
		}
	}
}
