using System;
using System.Collections.Generic;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// Makes views from prefabs by name (Resources.Load) as its children, and finds them again: the
	/// views it shows, and the reusable ones kept hidden after a Hide. It registers under its
	/// GameObject's name (see ViewManagerRegistry). Prefabs load within the call, so the callback
	/// has run by the time the request is returned.
	/// </summary>
	public class ViewManager : MonoBehaviour
	{
		private void Awake()
		{
			Registry<ViewManager>.Instance.Register(name, this);
		}

		private void OnDestroy()
		{
			Registry<ViewManager>.Instance.Unregister(name, this);
		}

		/// <summary>
		/// The views under this manager that are showing.
		/// </summary>
		public GameObject[] GetAttachedViews()
		{
			List<GameObject> views = new List<GameObject>();
			foreach (Transform child in transform)
			{
				View view = child.GetComponent<View>();
				if (view != null && view.IsShowing)
				{
					views.Add(child.gameObject);
				}
			}
			return views.ToArray();
		}

		public static ViewLoadRequest Create<T>(ViewManager viewManager, string prefabName, ViewManagerExtensions.PostViewCreationCallback<T> callback) where T : Component
		{
			return viewManager.Create(prefabName, callback);
		}

		/// <summary>
		/// Hands the view of that prefab to the callback: one showing (when find), else one kept
		/// hidden for reuse (when reuse), shown again, else a new one.
		/// </summary>
		internal ViewLoadRequest Load<T>(string prefabName, bool find, bool reuse, ViewManagerExtensions.PostViewCreationCallback<T> callback) where T : Component
		{
			ViewLoadRequest request = new ViewLoadRequest();
			T view = (find ? FindView<T>(prefabName, true) : null) ?? (reuse ? FindView<T>(prefabName, false) : null) ?? CreateView<T>(prefabName);
			if (view != null)
			{
				request.Finish(() => callback(view));
			}
			return request;
		}

		private T FindView<T>(string prefabName, bool showing) where T : Component
		{
			foreach (Transform child in transform)
			{
				View view = child.GetComponent<View>();
				T component = child.GetComponent<T>();
				if (child.name != prefabName || view == null || component == null)
				{
					continue;
				}
				if (showing && view.IsShowing)
				{
					return component;
				}
				if (!showing && !child.gameObject.activeSelf)
				{
					child.gameObject.SetActive(true);
					return component;
				}
			}
			return null;
		}

		private T CreateView<T>(string prefabName) where T : Component
		{
			GameObject prefab = Resources.Load<GameObject>(prefabName);
			if (prefab == null)
			{
				UnityEngine.Debug.LogError("There is no view prefab named " + prefabName);
				return null;
			}
			GameObject obj = Instantiate(prefab, transform);
			obj.name = prefabName;
			T view = obj.GetComponent<T>();
			if (view == null)
			{
				UnityEngine.Debug.LogError("The view prefab " + prefabName + " has no " + typeof(T).Name);
				Destroy(obj);
				return null;
			}
			return view;
		}
	}

	/// <summary>
	/// A view load handed out by a ViewManager; a cancelled load calls nobody back.
	/// </summary>
	public class ViewLoadRequest
	{
		private bool _cancelled;

		public void Cancel()
		{
			_cancelled = true;
		}

		internal void Finish(Action onLoaded)
		{
			if (!_cancelled)
			{
				onLoaded();
			}
		}
	}
}
