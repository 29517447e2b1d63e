using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Belsavel.Core
{
	public static class CameraUtils
	{
		/// <summary>
		/// The camera whose object has the name, or the name followed by " Camera" (e.g. "Main"
		/// finds "Main Camera"); null when there is none.
		/// </summary>
		public static Camera GetCameraByName(string name)
		{
			foreach (Camera camera in Object.FindObjectsOfType<Camera>())
			{
				if (camera.name == name || camera.name == name + " Camera")
				{
					return camera;
				}
			}
			return null;
		}

		/// <summary>
		/// Whether the camera sees the world position: in front of it and within the screen.
		/// </summary>
		public static bool IsOnScreen(Camera camera, Vector3 worldPosition)
		{
			Vector3 viewport = camera.WorldToViewportPoint(worldPosition);
			return viewport.z > 0 && viewport.x >= 0 && viewport.x <= 1 && viewport.y >= 0 && viewport.y <= 1;
		}
	}

	/// <summary>
	/// An action run once a delay has passed, by the coroutine ProcessAfterDelay.
	/// </summary>
	public class DelayedAction
	{
		private readonly Action _action;
		private readonly float _delay;

		public DelayedAction(Action action, float delay)
		{
			_action = action;
			_delay = delay;
		}

		public IEnumerator ProcessAfterDelay()
		{
			yield return new WaitForSeconds(_delay);
			_action();
		}
	}

	/// <summary>
	/// Objects made ahead of time from prefabs, kept hidden until they are wanted.
	/// </summary>
	public static class PrefabPooler
	{
		private static readonly Dictionary<string, List<GameObject>> _pools = new Dictionary<string, List<GameObject>>();

		/// <summary>
		/// Makes sure the pool holds at least count objects of the prefab; nothing for a prefab that
		/// does not exist.
		/// </summary>
		public static void PoolPrefab(string prefabName, int count)
		{
			List<GameObject> pool;
			if (!_pools.TryGetValue(prefabName ?? string.Empty, out pool))
			{
				_pools[prefabName ?? string.Empty] = pool = new List<GameObject>();
			}
			pool.RemoveAll(pooled => pooled == null);
			GameObject prefab = string.IsNullOrEmpty(prefabName) ? null : Resources.Load<GameObject>(prefabName);
			while (prefab != null && pool.Count < count)
			{
				GameObject pooled = Object.Instantiate(prefab);
				pooled.SetActive(false);
				pool.Add(pooled);
			}
		}

		/// <summary>
		/// Destroys the pooled objects of the prefab beyond the first keep.
		/// </summary>
		public static void Trim(string prefabName, int keep)
		{
			List<GameObject> pool;
			if (_pools.TryGetValue(prefabName ?? string.Empty, out pool))
			{
				pool.RemoveAll(pooled => pooled == null);
				int extra = Math.Max(0, pool.Count - keep);
				pool.GetRange(pool.Count - extra, extra).ForEach(Object.Destroy);
				pool.RemoveRange(pool.Count - extra, extra);
			}
		}
	}

	/// <summary>
	/// A game system: one per scene, found through Instance like a singleton.
	/// </summary>
	public abstract class S8SystemManager<T> : Singleton<T> where T : MonoBehaviour
	{
	}
}
