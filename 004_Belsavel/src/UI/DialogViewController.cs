using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// A view controller showing one dialog prefab: presented through the presentation queue, it
	/// hands itself to the dialog's views (IConfigurable of TController) and leaves the queue once
	/// its dialog is dismissed.
	/// </summary>
	public abstract class DialogViewController<TController> : IViewDismissSubscriber where TController : DialogViewController<TController>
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

		protected static void PresentDialog(TController controller, ViewPresentation presentation)
		{
			Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, presentation);
		}

		public void ShowView()
		{
			ViewManagerRegistry.MainViewManager.Create<Dialog>(_prefabName, dialog =>
			{
				Dialog = dialog;
				foreach (IConfigurable<TController> view in dialog.GetComponents<IConfigurable<TController>>())
				{
					view.Configure((TController)this);
				}
				HandleDialogLoaded(dialog);
				dialog.SubscribeToViewEvents(this);
				dialog.Show();
			});
		}

		/// <summary>
		/// Sets up what else the dialog shows, once its views have the controller.
		/// </summary>
		protected virtual void HandleDialogLoaded(Dialog dialog)
		{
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
	public class MessageViewController : DialogViewController<MessageViewController>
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
