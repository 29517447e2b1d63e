using System.Linq;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Game;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Tutorials
{
	/// <summary>
	/// What the guide's speech bubble shows: the guide's image and what the guide says.
	/// </summary>
	public interface ITutorialGuideDialogDataSource
	{
		string CharacterImageName { get; }
		string DialogText { get; }
	}

	/// <summary>
	/// The tutorials ("Tutorials"), by id.
	/// </summary>
	public class TutorialList : GameContextModel<TutorialListMessage, TutorialList>
	{
		public TutorialMessage GetTutorial(int tutorialId)
		{
			return (Data.values ?? new TutorialMessage[0]).FirstOrDefault(tutorial => tutorial.id == tutorialId);
		}
	}

	/// <summary>
	/// The tutorials the user went through ("TutorialProgress"), by tutorial id.
	/// </summary>
	public class UserTutorialProgressList : GameContextModel<UserTutorialProgressDictionaryMessage, UserTutorialProgressList>
	{
		public bool IsComplete(int tutorialId)
		{
			UserTutorialProgressMessage progress;
			return Data.data.TryGetValue(tutorialId, out progress) && progress.isComplete;
		}

		public void SetComplete(int tutorialId)
		{
			Data.data[tutorialId] = new UserTutorialProgressMessage { tutorialId = tutorialId, isComplete = true };
		}
	}

	/// <summary>
	/// Runs a tutorial one step at a time: the guide's speech bubble says the step's text over the
	/// main views, and an arrow points at the view the step names (as it is registered with
	/// Registry of RectTransform). Once the user has done what the step asks, tapping what the
	/// arrow points at (or the bubble, for a step with no arrow), both go and the next step shows;
	/// after the last, the server hears the tutorial is done and it does not run again.
	/// </summary>
	public class TutorialManager : Singleton<TutorialManager>
	{
		public const string kSpeechBubblePrefabName = "TutorialGuideSpeechBubble";

		private class TutorialStep : ITutorialGuideDialogDataSource
		{
			private readonly TutorialStepMessage _message;

			public TutorialStep(TutorialStepMessage message)
			{
				_message = message;
			}

			public string CharacterImageName
			{
				get { return _message.characterImage; }
			}

			public string DialogText
			{
				get { return _message.text; }
			}

			public string Target
			{
				get { return _message.target; }
			}
		}

		private TutorialMessage _tutorial;
		private int _stepIndex;
		private GameObject _speechBubble;
		private PointingArrowViewController _arrow;
		private Transform _arrowTarget;

		public bool IsUserInTutorial()
		{
			return _tutorial != null;
		}

		/// <summary>
		/// Starts the tutorial at its first step; nothing while another runs, or when the user
		/// went through it or there is no such tutorial.
		/// </summary>
		public void StartTutorial(int tutorialId)
		{
			TutorialMessage tutorial = TutorialList.Instance == null ? null : TutorialList.Instance.GetTutorial(tutorialId);
			if (_tutorial != null || tutorial == null || tutorial.steps == null || tutorial.steps.Count == 0 || (UserTutorialProgressList.Instance != null && UserTutorialProgressList.Instance.IsComplete(tutorialId)))
			{
				return;
			}
			_tutorial = tutorial;
			_stepIndex = 0;
			ShowStep();
		}

		/// <summary>
		/// The user tapped the view: the step is done when the view is what its arrow points at,
		/// or the guide's bubble for a step with no arrow.
		/// </summary>
		public void OnViewTapped(Transform view)
		{
			Transform pointedAt = _arrowTarget != null ? _arrowTarget : (_speechBubble != null ? _speechBubble.transform : null);
			if (pointedAt != null && pointedAt == view)
			{
				CompleteStep();
			}
		}

		/// <summary>
		/// The user did what the step asks: the next step shows, or the tutorial ends.
		/// </summary>
		public void CompleteStep()
		{
			if (_tutorial == null)
			{
				return;
			}
			HideStep();
			_stepIndex++;
			if (_stepIndex < _tutorial.steps.Count)
			{
				ShowStep();
				return;
			}
			if (UserTutorialProgressList.Instance != null)
			{
				UserTutorialProgressList.Instance.SetComplete(_tutorial.id);
			}
			ChangeEventController.Instance.AddChangeEvent(new TutorialCompletedChangeEventMessage(_tutorial.id));
			_tutorial = null;
		}

		private void ShowStep()
		{
			var step = new TutorialStep(_tutorial.steps[_stepIndex]);
			PrefabLoader.InstantiateOnObject(ViewManagerRegistry.MainViewManager.gameObject, kSpeechBubblePrefabName, bubble =>
			{
				_speechBubble = bubble;
				bubble.GetComponent<TutorialGuideSpeechBubbleView>().Configure(step);
			});
			RectTransform target = string.IsNullOrEmpty(step.Target) ? null : Registry<RectTransform>.Instance.NamedObject(step.Target);
			if (target != null)
			{
				_arrowTarget = target;
				_arrow = new PointingArrowViewController(target.gameObject, target);
				PointingArrowViewController.Present(_arrow);
			}
		}

		private void HideStep()
		{
			if (_speechBubble != null)
			{
				PrefabLoader.DestroyObject(_speechBubble, kSpeechBubblePrefabName);
				_speechBubble = null;
			}
			if (_arrow != null)
			{
				_arrow.Dismiss();
				_arrow = null;
			}
			_arrowTarget = null;
		}
	}
}
