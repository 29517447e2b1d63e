using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// A view controller showing one dialog prefab: presented through the presentation queue, it
	/// leaves the queue once its dialog is dismissed.
	/// </summary>
	public abstract class DialogViewController : IViewDismissSubscriber
	{
		private readonly string _prefabName;

		protected DialogViewController(string prefabName)
		{
			_prefabName = prefabName;
		}

		/// <summary>
		/// The dialog while it is shown.
		/// </summary>
		public Dialog Dialog { get; private set; }

		protected static void PresentDialog(DialogViewController controller, ViewPresentation presentation)
		{
			Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, presentation);
		}

		public void ShowView()
		{
			ViewManagerRegistry.MainViewManager.Create<Dialog>(_prefabName, dialog =>
			{
				Dialog = dialog;
				dialog.SubscribeToViewEvents(this);
				dialog.Show();
			});
		}

		public void Dismiss()
		{
			if (Dialog != null)
			{
				Dialog.Hide();
			}
		}

		public virtual void OnViewDismiss(GameObject view)
		{
			Dialog = null;
			Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
		}
	}

	/// <summary>
	/// A message to the user: a title and a text, in the dialog prefab named.
	/// </summary>
	public class MessageViewController : DialogViewController
	{
		public MessageViewController(string title, string body, string prefabName) : base(prefabName)
		{
			Title = title;
			Body = body;
		}

		public string Title { get; private set; }

		public string Body { get; private set; }

		public static void Present(MessageViewController controller, ViewPresentation presentation)
		{
			PresentDialog(controller, presentation);
		}
	}
}
