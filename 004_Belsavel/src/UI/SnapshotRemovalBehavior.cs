using Belsavel.Core;
using Belsavel.UI.Snapshotter;
using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// Takes down the main canvas snapshot put up for the view on this object (see
	/// MainCanvasSnapshotter.PauseAndDisplay) each time the view is dismissed.
	/// </summary>
	public class SnapshotRemovalBehavior : MonoBehaviour, IViewDismissSubscriber
	{
		private void Awake()
		{
			this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
		}

		private void OnDestroy()
		{
			GetComponent<ViewShowHideHelper>().Unsubscribe(this);
		}

		public void OnViewDismiss(GameObject view)
		{
			MainCanvasSnapshotter.Remove();
		}
	}
}
