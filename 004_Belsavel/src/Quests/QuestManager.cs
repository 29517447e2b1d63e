using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.GameContext;
using Belsavel.Game;
using Belsavel.Items;
using Belsavel.Rewards;

namespace Belsavel.Quests
{
	/// <summary>
	/// A quest the user has: its id, its tasks, what completing it gives, what its screens show
	/// (GetData) and what the user has seen of it.
	/// </summary>
	public interface IQuest
	{
		int Id { get; }
		List<IReward> Rewards { get; }
		List<IQuestTask> Tasks { get; }
		bool IsVisible { get; }
		bool IsNew { get; set; }
		bool HasSeenIntro { get; }
		bool SeenComplete { get; set; }
		bool IsComplete { get; }
		bool IsTimeDependent { get; }
		bool IsFeatured { get; }
		bool IsRecurring { get; }
		bool IsCrossPromoQuest { get; }
		long GetTimeRemaining();
		QuestMessage GetData();
		bool CanComplete();
	}

	/// <summary>
	/// The quest catalogue ("Quests"), by quest id.
	/// </summary>
	public class QuestList : GameContextModel<QuestDictionaryMessage, QuestList>
	{
		public QuestMessage GetQuest(int questId)
		{
			QuestMessage quest;
			return Data.data.TryGetValue(questId, out quest) ? quest : null;
		}
	}

	/// <summary>
	/// The user's progress on the quests started ("QuestProgress"), by quest id.
	/// </summary>
	public class QuestProgressList : GameContextModel<SharedQuestProgressMapMessage, QuestProgressList>
	{
		public IEnumerable<QuestProgressMessage> Progress
		{
			get { return Data.data.Values; }
		}

		public QuestProgressMessage GetProgress(int questId)
		{
			QuestProgressMessage progress;
			return Data.data.TryGetValue(questId, out progress) ? progress : null;
		}
	}

	/// <summary>
	/// Makes a quest's tasks: each kind of task is a class registered for its QuestTaskType.
	/// </summary>
	public static class QuestTaskFactory
	{
		private static readonly Dictionary<QuestTaskType, Type> _taskClasses = new Dictionary<QuestTaskType, Type>();

		public static void RegisterTaskType(QuestTaskType taskType, Type taskClass)
		{
			_taskClasses[taskType] = taskClass;
		}

		/// <summary>
		/// The task for the message; null when no class is registered for its kind.
		/// </summary>
		public static IQuestTask CreateTask(QuestTaskMessage message, IQuest quest)
		{
			Type taskClass;
			if (!_taskClasses.TryGetValue((QuestTaskType)message.type, out taskClass))
			{
				Debug.LogWarningFormat("No quest task class for type {0} (quest {1})", message.type, quest.Id);
				return null;
			}
			return (IQuestTask)Activator.CreateInstance(taskClass, message, quest);
		}
	}

	/// <summary>
	/// A started quest: the catalogue's message, the user's progress and the tasks made from them.
	/// </summary>
	public class Quest : IQuest
	{
		private readonly QuestMessage _message;
		private readonly QuestProgressMessage _progress;

		public Quest(QuestMessage message, QuestProgressMessage progress)
		{
			_message = message;
			_progress = progress;
			Rewards = new List<IReward>();
			if (message.rewards != null && message.rewards.cash > 0)
			{
				Rewards.Add(new CashReward(message.rewards.cash));
			}
			foreach (ItemQuantityMessage item in message.rewards == null || message.rewards.items == null ? new List<ItemQuantityMessage>() : message.rewards.items)
			{
				Rewards.Add(new ItemReward(item.itemId, item.quantity, true, false));
			}
			Tasks = new List<IQuestTask>();
		}

		public int Id
		{
			get { return _message.id; }
		}

		public List<IReward> Rewards { get; private set; }

		public bool IsVisible
		{
			get { return _message.isVisible; }
		}

		public bool IsNew
		{
			get { return _progress.isNew; }
			set { _progress.isNew = value; }
		}

		/// <summary>
		/// The quest was shown to the user once (its intro, conversation or screen).
		/// </summary>
		public bool HasSeenIntro
		{
			get { return !_progress.isNew; }
		}

		public bool SeenComplete
		{
			get { return _progress.seenComplete; }
			set { _progress.seenComplete = value; }
		}

		public bool IsComplete
		{
			get { return _progress.isComplete; }
			set { _progress.isComplete = value; }
		}

		public bool IsTimeDependent
		{
			get { return _message.endTime > 0; }
		}

		public bool IsFeatured
		{
			get { return _message.isFeatured; }
		}

		public bool IsRecurring
		{
			get { return _message.isRecurring; }
		}

		public bool IsCrossPromoQuest
		{
			get { return _message.isCrossPromo; }
		}

		/// <summary>
		/// Seconds until a quest limited in time ends.
		/// </summary>
		public long GetTimeRemaining()
		{
			return Math.Max(0, _message.endTime - TimeUtils.Now);
		}

		public QuestMessage GetData()
		{
			return _message;
		}

		public List<IQuestTask> Tasks { get; private set; }

		/// <summary>
		/// Every task is complete (a quest without tasks never is).
		/// </summary>
		public bool CanComplete()
		{
			return Tasks.Count > 0 && Tasks.All(task => task.IsComplete());
		}

		/// <summary>
		/// Makes the tasks, attaches them to their events and reads their progress from the game.
		/// </summary>
		public void StartTasks()
		{
			foreach (QuestTaskMessage taskMessage in _message.tasks ?? new List<QuestTaskMessage>())
			{
				IQuestTask task = QuestTaskFactory.CreateTask(taskMessage, this);
				if (task != null)
				{
					Tasks.Add(task);
					task.AttachToEvents();
					task.UpdateProgress();
				}
			}
		}

		public void StopTasks()
		{
			foreach (IQuestTask task in Tasks)
			{
				task.DetachFromEvents();
			}
		}
	}

	/// <summary>
	/// The user's quests: once the game context brings the catalogue and the user's progress, each
	/// started quest gets its tasks; when every task of a quest is done, the quest completes, its
	/// rewards are applied and the server is told.
	/// </summary>
	public class QuestManager : Singleton<QuestManager>, IQuestActiveDatasource
	{
		public static event Action<IQuest> OnQuestComplete = delegate { };
		public static event Action<IQuestTask> OnQuestTaskProgress = delegate { };

		/// <summary>
		/// Raised for each quest that becomes active: at login, and as the server starts new ones.
		/// </summary>
		public static event Action<IQuest> OnQuestStarted = delegate { };

		private readonly List<Quest> _activeQuests = new List<Quest>();

		/// <summary>
		/// The started quests not yet complete, in quest id order.
		/// </summary>
		public List<IQuest> ActiveQuests
		{
			get { return _activeQuests.Cast<IQuest>().ToList(); }
		}

		private void Awake()
		{
			GameContextController.OnGameContextUpdated += HandleGameContextUpdated;
		}

		protected override void OnDestroy()
		{
			GameContextController.OnGameContextUpdated -= HandleGameContextUpdated;
			StopQuests();
			base.OnDestroy();
		}

		public bool IsActiveQuest(int questId)
		{
			return LoadQuestById(questId) != null;
		}

		/// <summary>
		/// The quests the user has completed, by quest id.
		/// </summary>
		public Dictionary<int, IQuest> GetCompletedQuests()
		{
			var completed = new Dictionary<int, IQuest>();
			if (QuestList.Instance == null || QuestProgressList.Instance == null)
			{
				return completed;
			}
			foreach (QuestProgressMessage progress in QuestProgressList.Instance.Progress.Where(progress => progress.isComplete))
			{
				QuestMessage message = QuestList.Instance.GetQuest(progress.questId);
				if (message != null)
				{
					completed[progress.questId] = new Quest(message, progress);
				}
			}
			return completed;
		}

		/// <summary>
		/// The active quest with the id; null when there is none.
		/// </summary>
		public IQuest LoadQuestById(int questId)
		{
			return _activeQuests.FirstOrDefault(quest => quest.Id == questId);
		}

		private void HandleGameContextUpdated(Dictionary<string, object> updatedKeys)
		{
			if (updatedKeys.ContainsKey("Quests") || updatedKeys.ContainsKey("QuestProgress"))
			{
				LoadQuests();
			}
		}

		/// <summary>
		/// Starts the tasks of every started quest not yet complete, tells of the quests that were
		/// not active before, then completes those whose tasks are already done.
		/// </summary>
		private void LoadQuests()
		{
			HashSet<int> wereActive = new HashSet<int>(_activeQuests.Select(quest => quest.Id));
			StopQuests();
			if (QuestList.Instance == null || QuestProgressList.Instance == null)
			{
				return;
			}
			foreach (QuestProgressMessage progress in QuestProgressList.Instance.Progress.Where(progress => !progress.isComplete).OrderBy(progress => progress.questId))
			{
				QuestMessage message = QuestList.Instance.GetQuest(progress.questId);
				if (message != null)
				{
					var quest = new Quest(message, progress);
					_activeQuests.Add(quest);
					quest.StartTasks();
				}
			}
			foreach (Quest quest in _activeQuests.Where(quest => !wereActive.Contains(quest.Id)).ToList())
			{
				OnQuestStarted(quest);
			}
			foreach (Quest quest in _activeQuests.Where(quest => quest.CanComplete()).ToList())
			{
				CompleteQuest(quest);
			}
		}

		private void StopQuests()
		{
			foreach (Quest quest in _activeQuests)
			{
				quest.StopTasks();
			}
			_activeQuests.Clear();
		}

		/// <summary>
		/// A task of an active quest progressed: listeners hear of it, and the quest completes once
		/// all its tasks are done.
		/// </summary>
		public void HandleTaskProgressed(IQuestTask task)
		{
			OnQuestTaskProgress(task);
			Quest quest = _activeQuests.FirstOrDefault(active => active.Id == task.QuestId);
			if (quest != null && quest.CanComplete())
			{
				CompleteQuest(quest);
			}
		}

		private void CompleteQuest(Quest quest)
		{
			_activeQuests.Remove(quest);
			quest.StopTasks();
			quest.IsComplete = true;
			foreach (IReward reward in quest.Rewards)
			{
				reward.Apply();
			}
			ChangeEventController.Instance.AddChangeEvent(new QuestCompleteChangeEventMessage(quest.Id));
			OnQuestComplete(quest);
		}
	}

	/// <summary>
	/// The active quests the quest list shows: new quests first, then the others, each in quest id
	/// order. The order is kept while the list is on screen, so a quest seen there keeps its
	/// place, until SortCurrentQuestList sorts it again (or a quest not yet listed comes).
	/// </summary>
	public class VisibleQuestList
	{
		private static readonly VisibleQuestList _instance = new VisibleQuestList();

		private List<int> _order = new List<int>();

		public static VisibleQuestList Instance
		{
			get { return _instance; }
		}

		public List<IQuest> QuestList
		{
			get
			{
				List<IQuest> visible = QuestManager.Instance.ActiveQuests.Where(quest => quest.IsVisible).ToList();
				if (visible.Any(quest => !_order.Contains(quest.Id)))
				{
					Sort(visible);
				}
				return visible.OrderBy(quest => _order.IndexOf(quest.Id)).ToList();
			}
		}

		public int NewVisibleQuestCount()
		{
			return QuestList.Count(quest => quest.IsNew);
		}

		public void SortCurrentQuestList()
		{
			Sort(QuestManager.Instance.ActiveQuests.Where(quest => quest.IsVisible).ToList());
		}

		private void Sort(List<IQuest> visible)
		{
			_order = visible.OrderBy(quest => quest.IsNew ? 0 : 1).ThenBy(quest => quest.Id).Select(quest => quest.Id).ToList();
		}
	}
}
