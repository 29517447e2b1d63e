using System;
using System.Collections;
using Belsavel.Core;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Belsavel.Items
{
	/// <summary>
	/// Loads item art by prefab name through AssetManager (the asset manifest names its bundle and
	/// its quality-tier variant) and puts a copy under this object. Each copy is tracked by the
	/// manager's PrefabGC, which unloads the prefab once every copy is gone.
	/// </summary>
	public class ItemInstantiator : MonoBehaviour
	{
		private const string kPrefabExtension = ".prefab";

		/// <summary>
		/// The art of the item: its prefab name, else "item_" and its id.
		/// </summary>
		public void InstantiateItem(int itemId, Action<GameObject> onLoad)
		{
			string prefabName = ItemFactory.LoadById<ICellBoardItem>(itemId).PrefabName;
			InstantiateItem(string.IsNullOrEmpty(prefabName) ? "item_" + itemId : prefabName, onLoad, null);
		}

		public void InstantiateItem(string prefabName, Action<GameObject> onLoad, Action onFail)
		{
			StartCoroutine(Load(prefabName, onLoad, onFail));
		}

		/// <summary>
		/// Drops the loads still pending; their callbacks never run.
		/// </summary>
		public void StopLoading()
		{
			StopAllCoroutines();
		}

		private IEnumerator Load(string prefabName, Action<GameObject> onLoad, Action onFail)
		{
			// The art comes a frame after the request at the soonest, as an asset load would.
			yield return null;
			AssetLoadRequest request = string.IsNullOrEmpty(prefabName) ? null : AssetManager.Instance.LoadAsset(prefabName + kPrefabExtension);
			yield return request;
			GameObject prefab = request == null ? null : request.Asset<GameObject>();
			if (prefab == null)
			{
				Debug.LogWarning("No item art named " + prefabName + (request == null ? "" : ": " + request.Error));
				if (onFail != null)
				{
					onFail();
				}
				yield break;
			}
			GameObject item = Instantiate(prefab);
			item.name = prefabName;
			item.transform.SetParent(transform, false);
			AssetManager.Instance.PrefabGC.Track(prefabName, item);
			onLoad(item);
		}
	}
}
