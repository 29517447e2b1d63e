/*
 * Tracks spawned prefab instances per asset name and unloads a prefab's asset once all of its
 * tracked instances have been destroyed. One coroutine visits a single asset entry per
 * fixed-update step, in round-robin order, and asks that entry's handler to collect. Another
 * coroutine runs every five seconds and calls Resources.UnloadUnusedAssets only if some collection
 * succeeded since its last run. Both run only when the PrefabGC feature is supported, and
 * StartCoroutines restarts them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.Core
{
	public class PrefabGCManager
	{
		private const int kUnloadPeriod = 5; // Seconds

		private OrderedDictionary<string, GCPrefabInstanceHandler> _assetDictionary;

		/// <summary>
		/// Round-robin cursor into _assetDictionary; entries are only added, never removed, so a
		/// collected asset keeps its slot and is visited again.
		/// </summary>
		private int _currentKeyListIndex;

		private CoroutineHelper _updateRoutine;
		private CoroutineHelper _unloadRoutine;
		private bool _shouldUnloadAssets;

		public PrefabGCManager()
		{
			_assetDictionary = new OrderedDictionary<string,GCPrefabInstanceHandler>();
			_currentKeyListIndex = 0;
			_shouldUnloadAssets = false;
		}
		
		public void StartCoroutines()
		{
			// Stopping any running loops first means a second call does not run duplicates; if the
			// feature is unsupported, the loops stay stopped.
			if (_updateRoutine != null && _updateRoutine.IsRunning())
			{
				_updateRoutine.Stop();
			}
			if (_unloadRoutine != null && _unloadRoutine.IsRunning())
			{
				_unloadRoutine.Stop();
			}

			if (!GameContextModel<AppVersionsMessage, AppVersions>.Instance.SupportsFeature("PrefabGC")) {
				return;
			}

			_updateRoutine = CoroutineHelper.StartCoroutine(UpdateLoop());
			_unloadRoutine = CoroutineHelper.StartCoroutine(UnloadLoop());
		}

		public void Track(string assetName, GameObject gameObject)
		{
			// Instances of the same asset name share one handler, and the handler's set ignores a
			// GameObject added twice.
			if (!_assetDictionary.ContainsKey(assetName))
			{
				_assetDictionary[assetName] = new GCPrefabInstanceHandler(assetName);
			}
			_assetDictionary[assetName].AddInstance(gameObject);
		}

		private IEnumerator UpdateLoop()
		{
			while (true)
			{
				yield return new WaitForFixedUpdate();
				
				// Wraps the cursor before the empty check; with 3 entries, for example, index 3
				// becomes 0.
				if (_currentKeyListIndex >= _assetDictionary.Count)
				{
					_currentKeyListIndex = 0;
				}
				if (_assetDictionary.Count == 0)
				{
					continue;
				}

				// An integer index reads the value at that insertion position.
				var handler = _assetDictionary[_currentKeyListIndex];
				if (handler.Collect())
				{
					_shouldUnloadAssets = true;
				}
				_currentKeyListIndex++;
			}
		}
		
		private IEnumerator UnloadLoop()
		{
			while (true)
			{
				// Many successful collections between ticks are merged into a single
				// UnloadUnusedAssets call.
				yield return new WaitForSeconds(kUnloadPeriod);
				if (_shouldUnloadAssets)
				{
					Resources.UnloadUnusedAssets();
					_shouldUnloadAssets = false;
				}
			}
		}

		private class GCPrefabInstanceHandler
		{
			HashSet<GameObject> _instances;
			string _assetName;

			public GCPrefabInstanceHandler(string assetName)
			{
				_instances = new HashSet<GameObject>();
				_assetName = assetName;
			}
			/// <summary>
			/// Unity's overloaded null check treats destroyed objects as null, so only live
			/// instances block collection. An empty set returns false, so a handler cleared after
			/// collecting is not collected again until new instances arrive.
			/// </summary>
			private bool CanCollect()
			{
				if (_instances.Count == 0)
				{
					return false;
				}
				var enumerator = _instances.GetEnumerator();
				while (enumerator.MoveNext())
				{
					var instance = enumerator.Current;
					if (instance != null)
					{
						return false;
					}
				}
				return true;
			}

			public void AddInstance(UnityEngine.GameObject instance)
			{
				_instances.Add(instance);
			}

			/// <summary>
			/// Attempts to collect the assetName and unloads from memory if prefab is no longer used.
			/// Returns true if the entry has gotten unloaded.
			/// </summary>
			public bool Collect()
			{
				if (!CanCollect())
				{
					return false;
				}

				// The ".prefab" suffix is added before both the LOD key lookup and the unload
				// call.
				string assetNameWithExtension = _assetName + ".prefab";

				var assetKey = AssetManager.Instance.LODRegistry.GetAssetKey(assetNameWithExtension);
				var name = AssetManager.Instance.AssetLoaderNameFromAssetKey(assetKey);
				if (name == null)
				{
					// Asset does not exist or has been unloaded already
					// Clear out list to avoid this check again.
					_instances.Clear();
					return true;
				}

				// If the unload fails, the instances are kept, and the next visit to this entry
				// retries.
				if (AssetManager.Instance.UnloadAsset(assetNameWithExtension))
				{
					_instances.Clear();
					return true;
				}
				return false;
			}
		}
	}
}
