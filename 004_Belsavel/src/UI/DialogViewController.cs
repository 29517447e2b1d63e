using System;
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
	/// A message to the user: a title and a text, in the dialog prefab named, with the buttons
	/// asked for: confirm (its text, and its callback once the dialog closes), cancel (likewise)
	/// and close. The plain form shows confirm and close.
	/// </summary>
	public class MessageViewController : DialogViewController<MessageViewController>
	{
		private readonly Action _confirmCallback;
		private readonly Action _cancelCallback;

		public MessageViewController(string title, string body, string prefabName) : this(title, body, prefabName, null, null, null, null, false, true, true)
		{
		}

		public MessageViewController(string title, string body, string prefabName, string confirmText, string cancelText, Action confirmCallback, Action cancelCallback,
			bool showCancelButton, bool showConfirmButton, bool showCloseButton) : base(prefabName)
		{
			Title = title;
			Body = body;
			ConfirmText = confirmText;
			CancelText = cancelText;
			_confirmCallback = confirmCallback;
			_cancelCallback = cancelCallback;
			ShowCancelButton = showCancelButton;
			ShowConfirmButton = showConfirmButton;
			ShowCloseButton = showCloseButton;
		}

		public string Title { get; private set; }

		public string Body { get; private set; }

		public string ConfirmText { get; private set; }

		public string CancelText { get; private set; }

		public bool ShowCancelButton { get; private set; }

		public bool ShowConfirmButton { get; private set; }

		public bool ShowCloseButton { get; private set; }

		public static void Present(MessageViewController controller, ViewPresentation presentation)
		{
			PresentDialog(controller, presentation);
		}

		public void Confirm()
		{
			Dismiss();
			if (_confirmCallback != null)
			{
				_confirmCallback();
			}
		}

		public void Cancel()
		{
			Dismiss();
			if (_cancelCallback != null)
			{
				_cancelCallback();
			}
		}
	}

	/// <summary>
	/// The message dialog's view: its texts and the buttons its controller asks for.
	/// </summary>
	public class MessageView : MonoBehaviour, IConfigurable<MessageViewController>
	{
		[SerializeField] private FontController _titleLabel;
		[SerializeField] private FontController _bodyLabel;
		[SerializeField] private FontController _confirmLabel;
		[SerializeField] private FontController _cancelLabel;
		[SerializeField] private GameObject _confirmButton;
		[SerializeField] private GameObject _cancelButton;
		[SerializeField] private GameObject _closeButton;

		private MessageViewController _controller;

		public void Configure(MessageViewController controller)
		{
			_controller = controller;
			_titleLabel.text = controller.Title;
			_bodyLabel.text = controller.Body;
			if (controller.ConfirmText != null)
			{
				_confirmLabel.text = controller.ConfirmText;
			}
			if (controller.CancelText != null)
			{
				_cancelLabel.text = controller.CancelText;
			}
			_confirmButton.SetActive(controller.ShowConfirmButton);
			_cancelButton.SetActive(controller.ShowCancelButton);
			_closeButton.SetActive(controller.ShowCloseButton);
		}

		public void OnConfirmPressed()
		{
			_controller.Confirm();
		}

		public void OnCancelPressed()
		{
			_controller.Cancel();
		}

		public void OnClosePressed()
		{
			_controller.Dismiss();
		}
	}
}
