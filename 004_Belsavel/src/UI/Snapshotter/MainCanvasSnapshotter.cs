using UnityEngine;

namespace Belsavel.UI.Snapshotter
{
	/// <summary>
	/// The snapshot of the main canvas that stands, paused, behind the dialogs: PauseAndDisplay puts
	/// it up (an object named MainCanvasSnapshot), or keeps it up for one more dialog; it comes down
	/// once every dialog that asked for it has called Remove.
	/// </summary>
	public class MainCanvasSnapshotter : MonoBehaviour
	{
		private int _holders;

		public static void PauseAndDisplay()
		{
			MainCanvasSnapshotter snapshot = FindObjectOfType<MainCanvasSnapshotter>();
			if (snapshot == null)
			{
				snapshot = new GameObject("MainCanvasSnapshot").AddComponent<MainCanvasSnapshotter>();
			}
			snapshot._holders++;
		}

		public static void Remove()
		{
			MainCanvasSnapshotter snapshot = FindObjectOfType<MainCanvasSnapshotter>();
			if (snapshot != null && --snapshot._holders <= 0)
			{
				DestroyImmediate(snapshot.gameObject);
			}
		}
	}
}
