/*
 * Routes quest events to quest dialogs. Initialize subscribes to the quest manager's progress,
 * completion and start events, queues mandatory intro views for visible quests, replays completion
 * views that were never shown, and returns a disposable that unsubscribes. Started quests get
 * their assets preloaded and a conversation view or mandatory intro view queued in the background.
 * ShowQuestUI opens a view immediately, preferring the conversation view, then the intro, then the
 * plain quest view. A status indicator model is created once and exposed to other callers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Game;
using Belsavel.Quests;
using Belsavel.UI;

namespace Belsavel.Game
{
	public class QuestUIManager : global::Singleton<QuestUIManager>
	{
		QuestStatusIndicatorModel _questStatusIndicatorModel;
		
		QuestUIManager ()
		{
			_questStatusIndicatorModel = new QuestStatusIndicatorModel();
		}
		
		public QuestStatusIndicatorModel QuestStatusIndicatorModel { get { return _questStatusIndicatorModel; } }
		
		public IDisposable Initialize()
		{
			AddListeners();
			
			List<IQuest> questList = VisibleQuestList.Instance.QuestList;
			for (int i=0; i < questList.Count; i++) {
				IQuest quest = questList[i];
				// Only mandatory intros count here: a new, not yet completable quest whose intro
				// is marked mandatory and has an image or text.
				if(HasIntroView(quest, true))
				{
					QuestIntroViewController.Present(new QuestIntroViewController(quest), ViewPresentation.Background);
				}
			}
			
			// Load Completed Quests and Show if Quests are:
			// 1) Meant for display
			// 2) Had Intro View shown
			// 3) Has not had its Complete View Shown
			Dictionary<int, IQuest> completedQuestsDictionary = QuestManager.Instance.GetCompletedQuests();
			foreach(KeyValuePair<int, IQuest> pair in completedQuestsDictionary)
			{
				IQuest completedQuest = pair.Value;
				// Replays the completion view for quests whose intro was seen but whose completion
				// view was not, using the same path as a live completion event.
				if(completedQuest.IsVisible && completedQuest.HasSeenIntro && !completedQuest.SeenComplete )
				{
					OnQuestCompleted(completedQuest);
				}
			}
			
			// Dispose removes the three handlers added by AddListeners; the caller owns this
			// object and must dispose it to stop receiving quest events.
			return new Unsubscriber(OnQuestProgress, OnQuestCompleted, OnQuestStarted);
		}
		
		public void ShowQuestUI(int selectedQuestId = -1)
		{
			// Clears the indicator each time the quest UI opens, before a quest is chosen.
			_questStatusIndicatorModel.Clear();

			// Fallback case: Use id = -1
			IQuest quest = QuestManager.Instance.LoadQuestById(selectedQuestId);
			if(quest == null)
			{
				// An unknown id, including the default -1, falls back to the first visible quest;
				// if there is none, nothing is shown.
				quest = VisibleQuestList.Instance.QuestList.GetFirst();
			}

			// Trying to present Quest
			// This is coming either from a UI Button Press OR
			// Intro View being dismissed
			if(quest != null)
			{
				// Example: when an intro dialog starts hiding, QuestIntroViewController has
				// already set IsNew to false, so both checks fail and the plain quest view opens
				// for that quest.
				if(HasIllustrationView(quest))
				{
					QuestConversationViewController.Present(new QuestConversationViewController(quest), ViewPresentation.Immediate);
				}
				else if(HasIntroView(quest))
				{
					QuestIntroViewController.Present(new QuestIntroViewController(quest), ViewPresentation.Immediate);
				}
				else
				{
					QuestViewController.Present(new QuestViewController(quest), ViewPresentation.Immediate);
				}
			}
		}
		
		public void OnQuestUIStatusUpdate() 
		{
			// Call the function which triggers sorting the collection so states are updated.
			VisibleQuestList.Instance.SortCurrentQuestList();
		}
		
		// Private functions/members
		private void AddListeners()
		{
			QuestManager.OnQuestTaskProgress += OnQuestProgress;
			QuestManager.OnQuestComplete += OnQuestCompleted;
			QuestManager.OnQuestStarted += OnQuestStarted;
		}
		
		private void OnQuestProgress(IQuestTask task)
		{
		}

		private void OnQuestStarted(IQuest quest)
		{
			PreloadAssets(quest);

			// A conversation view wins over an intro; an intro is only queued here when it is
			// mandatory.
			if(HasIllustrationView(quest))
			{
				QuestConversationViewController.Present(new QuestConversationViewController(quest), ViewPresentation.Background);
			}
			else if(HasIntroView(quest, true))
			{
				QuestIntroViewController.Present(new QuestIntroViewController(quest), ViewPresentation.Background);
			}
		}
		
		private void OnQuestCompleted(IQuest quest)
		{
			if(quest.IsVisible)
			{
				QuestCompleteViewController.Present(new QuestCompleteViewController(quest), ViewPresentation.Background);
			}
		}
		
		private class Unsubscriber : IDisposable
		{
			private Action<IQuestTask> _onQuestProgress;
			private Action<IQuest> _onQuestCompleted;
			private Action<IQuest> _onQuestStarted;

			public Unsubscriber(Action<IQuestTask> progress, Action<IQuest> completed, Action<IQuest> started)
			{
				_onQuestProgress = progress;
				_onQuestCompleted = completed;
				_onQuestStarted = started;
			}
			
			public void Dispose()
			{
				QuestManager.OnQuestTaskProgress -= _onQuestProgress;
				QuestManager.OnQuestComplete -= _onQuestCompleted;
				QuestManager.OnQuestStarted -= _onQuestStarted;
			}
		}
		
		public bool HasPreview(IQuest quest) 
		{
			return HasIntroView(quest) || HasIllustrationView(quest);
		}
		
		private bool HasIntroView(IQuest quest, bool shouldBeMandatory=false)
		{
			if (quest != null)
			{
				// |quest.IsNew| only denotes if quest is not TRULY done
				// The first time saw quest completion/intro
				if(!quest.IsNew || quest.CanComplete())
				{
					// A quest already seen, or already ready to complete, gets no intro.
					return false;
				}
				
				GameContext.QuestMessage message = quest.GetData();
				if(message != null && message.introView != null)
				{
					// Skip if optional and just looking for mandatory
					if(shouldBeMandatory &&  !message.introView.mandatory)
					{
						return false;
					}
					
					// An intro with neither an image nor text counts as absent.
					if(!string.IsNullOrEmpty(message.introView.image) || 
					   !string.IsNullOrEmpty(message.introView.text))
					{
						return true;
					}
				}
			}
			
			return false;
		}
		
		private bool HasIllustrationView(IQuest quest)
		{
			if(quest != null)
			{
				// |quest.IsNew| only denotes if quest is not TRULY done
				// The first time saw quest completion/intro
				if(!quest.IsNew || quest.CanComplete())
				{
					return false;
				}
				
				GameContext.QuestMessage message = quest.GetData();
				if(message != null )
				{
					if(message.illustrationViews != null && message.illustrationViews.Length > 0)
					{
						// Only the first illustration message decides; it counts if any of its
						// left image, right image or text is set.
						IllustrationViewMessage firstMessage = message.illustrationViews.GetFirst();
						if(!string.IsNullOrEmpty(firstMessage.leftImage) || 
						   !string.IsNullOrEmpty(firstMessage.rightImage) || 
						   !string.IsNullOrEmpty(firstMessage.text))
						{
							return true;
						}
					}
				}
			}
			return false;
		}
		
		private void PreloadAssets(IQuest quest)
		{
			if(quest == null)
			{
				return;
			}
			
			GameContext.QuestMessage message = quest.GetData();
			if(message == null)
			{
				return;
			}
			
			if(message.illustrationViews != null && message.illustrationViews.Length > 0)
			{
				// Preloads are only started for the parts of the message that exist.
				StartCoroutine(PreloadIllustrationViews(message.illustrationViews));
			}
			
			if(message.introView != null)
			{
				StartCoroutine(PreloadIntroView(message.introView));
			}
		}

		private IEnumerator PreloadIllustrationViews(IllustrationViewMessage[] messages)
		{
			// Loads each message's left image, then its right image, stepping each request once
			// per frame until it stops, so the loads run one after another.
			for(int i=0; i < messages.Length; i++)
			{
				var leftImageLoadRequest = AssetManager.Instance.LoadAsset(messages[i].leftImage);
				if(!leftImageLoadRequest.IsFinished)
				{
					while(leftImageLoadRequest.MoveNext())
					{
						yield return null;
					}
				}

				var rightImageLoadRequest = AssetManager.Instance.LoadAsset(messages[i].rightImage);
				if(!rightImageLoadRequest.IsFinished)
				{
					while(rightImageLoadRequest.MoveNext())
					{
						yield return null;
					}
				}
			}
		}
		
		private IEnumerator PreloadIntroView(IntroViewMessage message)
		{
			var imageLoadRequest = AssetManager.Instance.LoadAsset(message.image);
			if(!imageLoadRequest.IsFinished)
			{
				while(imageLoadRequest.MoveNext())
				{
					yield return null;
				}
			}
		}
	}
};
