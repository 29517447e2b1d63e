using System.Collections.Generic;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.GameContext;
using Belsavel.Currency;
using Belsavel.Events;

namespace Belsavel.Quests
{
	/// <summary>
	/// The kinds of quest task the framework knows; the game adds its own (AppQuestTaskType) as
	/// further values. A task message names its kind by the value.
	/// </summary>
	public enum QuestTaskType
	{
		QuestTaskItemHave = 1,
		QuestTaskItemHaveOnce = 2,
		QuestTaskOnBoardCompleteItemHave = 3,
		QuestTaskCompleteTimedOrder = 4,
		QuestTaskCompleteTimedOrderset = 5
	}

	/// <summary>
	/// When a task tells the server of its progress.
	/// </summary>
	public enum SendQTChangeEventMode
	{
		NeverSend,
		SendOnCompletion,
		AlwaysSend
	}

	/// <summary>
	/// How a task's criteria combine: AND makes one matcher an item must pass in full, OR one
	/// matcher per criterion, any of which is enough.
	/// </summary>
	public enum QuestTaskCriterionType
	{
		AND,
		OR
	}

	/// <summary>
	/// A task of a started quest: its progress towards its target, the events it listens to, and
	/// skipping it with gems.
	/// </summary>
	public interface IQuestTask
	{
		int QuestId { get; }
		int SkipCost { get; }
		bool IsCrossPromoQuestTask { get; }
		QuestTaskMessage GetData();
		int GetProgress();
		int GetTarget();
		bool IsComplete();
		bool UpdateProgress();
		bool Skip();
		void AttachToEvents();
		void DetachFromEvents();
	}

	/// <summary>
	/// A task whose criteria name the items a craft can count for.
	/// </summary>
	public interface ICraftQuestTask
	{
		List<IRequirementMatcher> Criteria { get; }
	}

	/// <summary>
	/// A quest task fed by events of type T: each event it handles may move its progress, kept in
	/// the user's quest progress by task index; progress is sent to the server as the task's send
	/// mode says, and the quest manager hears of it.
	/// </summary>
	public abstract class QuestTaskBase<T> : IQuestTask, IEventListener<T>
	{
		protected QuestTaskMessage _taskMessage;
		protected QuestProgressMessage _progressMessage;
		protected SendQTChangeEventMode _sendCEMode = SendQTChangeEventMode.SendOnCompletion;
		protected List<IRequirementMatcher> _criteria;
		private readonly IQuest _quest;

		protected QuestTaskBase(QuestTaskMessage message, IQuest quest)
		{
			_taskMessage = message;
			_quest = quest;
			_progressMessage = QuestProgressList.Instance.GetProgress(quest.Id);
			_criteria = QuestCriterionMatcher.MakeMatchers(message.criteria, CriterionType);
			SetSendChangeEventMode();
		}

		public List<IRequirementMatcher> Criteria
		{
			get { return _criteria; }
		}

		public int QuestId
		{
			get { return _quest.Id; }
		}

		public int SkipCost
		{
			get { return _taskMessage.skipCost; }
		}

		/// <summary>
		/// A task of a quest that promotes another game.
		/// </summary>
		public bool IsCrossPromoQuestTask
		{
			get { return _quest.IsCrossPromoQuest; }
		}

		public QuestTaskMessage GetData()
		{
			return _taskMessage;
		}

		public abstract void AttachToEvents();

		public abstract void DetachFromEvents();

		public abstract QuestTaskType GetTaskType();

		/// <summary>
		/// A complete task ignores events unless it keeps tracking after completion.
		/// </summary>
		public void OnEventReceived(T eventReceived)
		{
			if (IsComplete() && !CanStillUpdateWhenComplete())
			{
				return;
			}
			if (HandleReceivedEvent(eventReceived))
			{
				OnTaskProgressed();
			}
		}

		/// <summary>
		/// True when the event moved the progress.
		/// </summary>
		protected abstract bool HandleReceivedEvent(T eventReceived);

		/// <summary>
		/// Reads the progress again from the game's state; true when it changed.
		/// </summary>
		public virtual bool UpdateProgress()
		{
			return false;
		}

		protected virtual bool CanStillUpdateWhenComplete()
		{
			return false;
		}

		protected virtual QuestTaskCriterionType CriterionType
		{
			get { return QuestTaskCriterionType.AND; }
		}

		protected virtual void SetSendChangeEventMode()
		{
		}

		public int GetProgress()
		{
			return _progressMessage.GetProgressForTaskIndex(_taskMessage.taskIndex);
		}

		public int GetTarget()
		{
			return _taskMessage.target;
		}

		public bool IsComplete()
		{
			return GetProgress() >= GetTarget();
		}

		protected void SetProgress(int progress)
		{
			_progressMessage.SetProgressForTaskIndex(_taskMessage.taskIndex, progress);
		}

		protected void AddToProgress(float amount)
		{
			SetProgress(GetProgress() + (int)amount);
		}

		/// <summary>
		/// Sends the progress as the send mode says, then tells the quest manager.
		/// </summary>
		protected void OnTaskProgressed()
		{
			if (_sendCEMode == SendQTChangeEventMode.AlwaysSend || (_sendCEMode == SendQTChangeEventMode.SendOnCompletion && IsComplete()))
			{
				ChangeEventController.Instance.AddChangeEvent(new QuestTaskChangeEventMessage(QuestId, _taskMessage.taskIndex, GetProgress()));
			}
			QuestManager.Instance.HandleTaskProgressed(this);
		}

		/// <summary>
		/// Completes the task for its skip cost in gems; refused when it is complete, has no skip
		/// cost or the user cannot afford it.
		/// </summary>
		public bool Skip()
		{
			if (IsComplete() || SkipCost <= 0 || !CurrencyManager.Instance.SpendCurrency(SkipCost, CurrencyType.Favor))
			{
				return false;
			}
			SetProgress(GetTarget());
			ChangeEventController.Instance.AddChangeEvent(new SkipQuestTaskChangeEventMessage(QuestId, _taskMessage.taskIndex, SkipCost));
			QuestManager.Instance.HandleTaskProgressed(this);
			return true;
		}
	}

	/// <summary>
	/// A task fed by the shared game events it attaches to by identifier.
	/// </summary>
	public abstract class QuestTask : QuestTaskBase<IEvent>
	{
		protected QuestTask(QuestTaskMessage message, IQuest quest) : base(message, quest)
		{
		}
	}

	/// <summary>
	/// A task fed by the events of type TEvent, with its kind and send mode given.
	/// </summary>
	public abstract class QuestTask<TEvent> : QuestTaskBase<TEvent>
	{
		private readonly QuestTaskType _taskType;

		protected QuestTask(QuestTaskMessage message, IQuest quest, QuestTaskType taskType, SendQTChangeEventMode sendMode) : base(message, quest)
		{
			_taskType = taskType;
			_sendCEMode = sendMode;
		}

		public override void AttachToEvents()
		{
			EventManager.AttachListener<TEvent>(this);
		}

		public override void DetachFromEvents()
		{
			EventManager.DetachListener<TEvent>(this);
		}

		public override QuestTaskType GetTaskType()
		{
			return _taskType;
		}
	}
}
