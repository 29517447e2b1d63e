using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// The ViewManagers of the scene, by the name of their GameObject.
	/// </summary>
	public static class ViewManagerRegistry
	{
		private const string kMainViewManagerName = "MainViewManager";

		/// <summary>
		/// The manager of the main canvas, where dialogs go: the one named MainViewManager, put on a
		/// GameObject of its own on first use when the scene has none.
		/// </summary>
		public static ViewManager MainViewManager
		{
			get
			{
				ViewManager viewManager = NamedViewManager(kMainViewManagerName);
				return viewManager != null ? viewManager : new GameObject(kMainViewManagerName).AddComponent<ViewManager>();
			}
		}

		/// <summary>
		/// The manager on the GameObject of that name, or null.
		/// </summary>
		public static ViewManager NamedViewManager(string name)
		{
			ViewManager viewManager = Registry<ViewManager>.Instance.NamedObject(name);
			return viewManager != null ? viewManager : null;
		}
	}
}
