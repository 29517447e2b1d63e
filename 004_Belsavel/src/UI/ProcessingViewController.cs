using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// A dialog shown while the game waits on something, such as a sign-in; it stays up until the
	/// wait ends (DismissAll).
	/// </summary>
	public class ProcessingViewController : DialogViewController<ProcessingViewController>
	{
		private static readonly List<ProcessingViewController> _presented = new List<ProcessingViewController>();

		public ProcessingViewController(string prefabName) : base(prefabName)
		{
		}

		public static void Present(ProcessingViewController controller, ViewPresentation presentation)
		{
			_presented.Add(controller);
			PresentDialog(controller, presentation);
		}

		/// <summary>
		/// Closes every processing dialog.
		/// </summary>
		public static void DismissAll()
		{
			foreach (ProcessingViewController controller in _presented.ToArray())
			{
				controller.Dismiss();
			}
			_presented.Clear();
		}

		public override void OnViewDismiss(GameObject view)
		{
			_presented.Remove(this);
			base.OnViewDismiss(view);
		}
	}
}
