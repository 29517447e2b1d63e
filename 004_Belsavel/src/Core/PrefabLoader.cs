using System;
using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// What to do with unused assets once an object made from a prefab is destroyed.
	/// </summary>
	public enum BundleLoseBehaviorType
	{
		UNLOAD_UNUSED
	}

	/// <summary>
	/// A prefab load handed out by PrefabLoader; a cancelled load calls nobody back.
	/// </summary>
	public interface IPrefabLoadRequest
	{
		void Cancel();
	}

	/// <summary>
	/// Makes objects from prefabs by name (Resources.Load) under the object it sits on, and destroys
	/// them again. Prefabs load within the call, so the callback has run by the time a request is
	/// returned.
	/// </summary>
	public class PrefabLoader : MonoBehaviour
	{
		private class PrefabLoadRequest : IPrefabLoadRequest
		{
			private bool _cancelled;

			public void Cancel()
			{
				_cancelled = true;
			}

			public void Finish(Action onLoaded)
			{
				if (!_cancelled)
				{
					onLoaded();
				}
			}
		}

		/// <summary>
		/// Makes the prefab under the parent, through a PrefabLoader added to the parent when it has
		/// none. bundleName and variant name the asset bundle a prefab would come from; prefabs are
		/// served by name here. onFailed runs when there is no prefab of that name.
		/// </summary>
		public static IPrefabLoadRequest InstantiateOnObject(GameObject parent, string prefabName, Action<GameObject> onLoaded, string bundleName = "", string variant = "", Action onFailed = null)
		{
			return parent.GetOrAddComponent<PrefabLoader>().InstantiateObject(prefabName, onLoaded, bundleName, variant, onFailed);
		}

		/// <summary>
		/// Makes the prefab as a child of this object and hands it to onLoaded.
		/// </summary>
		public IPrefabLoadRequest InstantiateObject(string prefabName, Action<GameObject> onLoaded, string bundleName = "", string variant = "", Action onFailed = null)
		{
			PrefabLoadRequest request = new PrefabLoadRequest();
			GameObject prefab = Resources.Load<GameObject>(prefabName);
			if (prefab == null)
			{
				Debug.LogError("There is no prefab named {0}", prefabName);
				if (onFailed != null)
				{
					onFailed();
				}
				return request;
			}
			GameObject obj = Instantiate(prefab, transform);
			request.Finish(() => onLoaded(obj));
			return request;
		}

		/// <summary>
		/// Destroys an object made from the prefab. poolSize is how many such objects a pool would
		/// keep for reuse; none is kept here.
		/// </summary>
		public static void DestroyObject(GameObject obj, string prefabName, int poolSize = 0, string bundleName = "")
		{
			Destroy(obj);
		}

		/// <summary>
		/// Destroys an object made from the prefab, then unloads unused assets when asked to.
		/// </summary>
		public static void DestroyObject(GameObject obj, string prefabName, BundleLoseBehaviorType behavior)
		{
			Destroy(obj);
			if (behavior == BundleLoseBehaviorType.UNLOAD_UNUSED)
			{
				Resources.UnloadUnusedAssets();
			}
		}
	}
}
