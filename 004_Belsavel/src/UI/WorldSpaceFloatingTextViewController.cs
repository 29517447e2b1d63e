/*
 * Shows text at a world position through the main ViewManager: the static Present builds a
 * FloatingTextView from the prefab, places it, hands it this controller to configure from, and
 * stores it for DismissFloatingText to destroy.
 */
using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// A text floating up from a place on the board; it removes itself once its animation has
	/// played.
	/// </summary>
	public class WorldSpaceFloatingTextViewController : IFloatingTextViewController
	{
		private readonly string _prefabName;
		private readonly Vector3 _worldPosition;
		/// <summary>
		/// This is set by Present's callback; it stays null if the prefab fails to load.
		/// </summary>
		private FloatingTextView _view;

		public WorldSpaceFloatingTextViewController(string prefabName, Vector3 worldPosition, string text)
		{
			_prefabName = prefabName;
			_worldPosition = worldPosition;
			Text = text;
		}

		public string Text { get; private set; }

		public string Image
		{
			get { return null; }
		}

		public static void Present(WorldSpaceFloatingTextViewController controller)
		{
			ViewManagerRegistry.MainViewManager.Create<FloatingTextView>(controller._prefabName, view =>
			{
				controller._view = view;
				view.transform.position = controller._worldPosition;
				view.Configure(controller);
			});
		}

		public void DismissFloatingText()
		{
			// Clearing _view after destroying makes any later call do nothing.
			if (_view != null)
			{
				Object.Destroy(_view.gameObject);
				_view = null;
			}
		}
	}
}
