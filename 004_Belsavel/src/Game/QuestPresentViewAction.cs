using System;
using System.Collections;
using Belsavel.Core;
using Belsavel.Quests;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// Presents a quest's popup once its delay has passed, and only while the quest is still
	/// active; a quest gone meanwhile leaves the queue without showing. It equals a delegate
	/// action of the same delegate, so its controller can remove it through its ShowView.
	/// </summary>
	public class QuestPresentViewAction : DelegatePresentationAction
	{
		private readonly IQuest _quest;
		private readonly float _delay;

		public QuestPresentViewAction(Action action, IQuest quest, float delay = 0) : base(action)
		{
			_quest = quest;
			_delay = delay;
		}

		public override void Present()
		{
			if (_delay > 0)
			{
				CoroutineHelper.StartCoroutine(PresentAfterDelay());
			}
			else
			{
				PresentIfActive();
			}
		}

		private IEnumerator PresentAfterDelay()
		{
			yield return new WaitForSeconds(_delay);
			PresentIfActive();
		}

		private void PresentIfActive()
		{
			if (_quest != null && QuestManager.Instance.IsActiveQuest(_quest.Id))
			{
				base.Present();
			}
			else
			{
				ViewPresentationManager.Instance.Remove(this);
			}
		}
	}
}
