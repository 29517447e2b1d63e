using UnityEngine;

namespace Belsavel.UI
{
	public static class ViewManagerExtensions
	{
		/// <summary>
		/// Gets the view (its component T) once it exists, to configure and show it.
		/// </summary>
		public delegate void PostViewCreationCallback<T>(T view);

		/// <summary>
		/// A new view from the prefab.
		/// </summary>
		public static ViewLoadRequest Create<T>(this ViewManager viewManager, string prefabName, PostViewCreationCallback<T> callback) where T : Component
		{
			return Load(viewManager, prefabName, false, false, callback);
		}

		/// <summary>
		/// A view of the prefab kept hidden for reuse, else a new one.
		/// </summary>
		public static ViewLoadRequest ReuseOrCreate<T>(this ViewManager viewManager, string prefabName, PostViewCreationCallback<T> callback) where T : Component
		{
			return Load(viewManager, prefabName, false, true, callback);
		}

		/// <summary>
		/// The view of the prefab that is showing, else one kept hidden for reuse, else a new one.
		/// </summary>
		public static ViewLoadRequest FindReuseOrCreate<T>(this ViewManager viewManager, string prefabName, PostViewCreationCallback<T> callback) where T : Component
		{
			return Load(viewManager, prefabName, true, true, callback);
		}

		private static ViewLoadRequest Load<T>(ViewManager viewManager, string prefabName, bool find, bool reuse, PostViewCreationCallback<T> callback) where T : Component
		{
			if (viewManager == null)
			{
				Debug.LogError("No view manager to load " + prefabName + " with");
				return new ViewLoadRequest();
			}
			return viewManager.Load(prefabName, find, reuse, callback);
		}
	}
}
