using System;
using System.Collections;
using UnityEngine;

namespace Belsavel.Items
{
	/// <summary>
	/// Loads item art by prefab name and puts a copy under this object, a frame after the request,
	/// as an asset load would.
	/// </summary>
	public class ItemInstantiator : MonoBehaviour
	{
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
			yield return null;
			GameObject prefab = string.IsNullOrEmpty(prefabName) ? null : Resources.Load<GameObject>(prefabName);
			if (prefab == null)
			{
				Debug.LogWarning("No item art named " + prefabName);
				if (onFail != null)
				{
					onFail();
				}
				yield break;
			}
			GameObject item = Instantiate(prefab);
			item.name = prefabName;
			item.transform.SetParent(transform, false);
			onLoad(item);
		}
	}
}
