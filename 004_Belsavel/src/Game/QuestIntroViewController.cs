/*
 * Drives the quest intro dialog for one quest. Present queues a presentation action with the
 * intro's delay; when the presentation manager runs ShowView, the dialog is reused or created,
 * configured and shown, and the HUD is hidden. When the dialog starts hiding, the quest UI opens
 * for the same quest. Dismissal restores the HUD, drops the queued action and unsubscribes from
 * view events.
 */
using System.Collections.Generic;
using UnityEngine;
using Belsavel.Core;
using Belsavel.Game;
using Belsavel.Quests;
using Belsavel.UI;

namespace Belsavel.Game
{
	public class QuestIntroViewController : IViewEventSubscriber, IViewHideBeginSubscriber, IViewDismissSubscriber
	{
		private IPresentationAction _presentViewAction;
		private QuestIntroView _questIntroView;
		
		private IQuest _quest;
		private GameContext.QuestMessage _questMessage;
		
		public QuestIntroViewController (IQuest quest)
		{
			_quest = quest;
			_questMessage = _quest.GetData();
		}
		
		//
		// Public API
		//
		public static void Present(QuestIntroViewController controller, ViewPresentation type)
		{
			float delay = controller._questMessage.introView.delay;
			
			// The action is stored on the controller so ShowView and OnViewDismiss can remove this
			// same instance from the presentation manager.
			controller._presentViewAction = new QuestPresentViewAction(controller.ShowView, controller._quest, delay);
			ViewPresentationManager.Instance.Push(controller._presentViewAction, type);
		}
		
		//
		// UI Callbacks
		//
		private void ShowView()
		{
			// If welcome quest completes by the time popup shows, skip
			if(_quest.IsComplete)
			{
				ViewPresentationManager.Instance.Remove(_presentViewAction);
				return;
			}
			
			Snapshotter.MainCanvasSnapshotter.PauseAndDisplay();
			
			ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableDialog>("QuestIntroDialog", (reusableDialog) => {
				// Pushed here and removed in OnViewDismiss, so each shown dialog pairs one Hidden
				// push with one removal.
				HUDStack.Instance.Push<HUDStack.State>(HUDStack.State.Hidden);
				_questIntroView = reusableDialog.GetComponent<QuestIntroView>();

				_questIntroView.Configure(new QuestIntroViewConfig {
					controller = this,
					message = _questMessage.introView,
					title = _questMessage.title,
				});
				
				reusableDialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
				reusableDialog.GetOrAddComponent<SnapshotRemovalBehavior>();
			
				reusableDialog.SubscribeToViewEvents(this);
				reusableDialog.Show();

				// The intro counts as seen once shown.
				_quest.IsNew = false;
			});
		}
		
		public void OnViewHideBegin(GameObject view)
		{
			AppQuestUtils.EntryChannel = "QuestPopup";
			QuestUIManager.Instance.ShowQuestUI(_quest.Id);
		}
		
		public void OnViewDismiss(GameObject view)
		{
			HUDStack.Instance.Remove<HUDStack.State>(HUDStack.State.Hidden);
			ViewPresentationManager.Instance.Remove(_presentViewAction);

			// Unsubscribe to the events in case show it again
			view.GetComponent<ReusableDialog>().UnsubscribeToViewEvents(this);
		}
		
		public void CloseDialog()
		{
			// Requires ShowView's callback to have run first; until then _questIntroView is unset.
			_questIntroView.GetComponent<ReusableDialog>().Hide();
		}
	}
};
