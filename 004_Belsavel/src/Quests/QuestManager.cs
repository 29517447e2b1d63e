using System;
using System.Collections.Generic;
using System.Linq;

namespace Belsavel.Quests
{
	/// <summary>
	/// A quest the user has: its id, what completing it gives, whether it is shown and whether it
	/// can be completed.
	/// </summary>
	public interface IQuest
	{
		int Id { get; }
		List<IReward> Rewards { get; }
		bool IsVisible { get; }
		bool CanComplete();
	}

	/// <summary>
	/// A task of a quest.
	/// </summary>
	public interface IQuestTask
	{
		int QuestId { get; }
	}

	/// <summary>
	/// The user's quests; listeners hear of each quest completed.
	/// </summary>
	public class QuestManager : Singleton<QuestManager>
	{
		public static event Action<IQuest> OnQuestComplete = delegate { };

		/// <summary>
		/// The user's quest with the id, among the quests shown; null for another.
		/// </summary>
		public IQuest LoadQuestById(int questId)
		{
			return VisibleQuestList.Instance.QuestList.FirstOrDefault(quest => quest.Id == questId);
		}
	}

	/// <summary>
	/// The quests shown to the user.
	/// </summary>
	public class VisibleQuestList
	{
		private static readonly VisibleQuestList _instance = new VisibleQuestList();

		public static VisibleQuestList Instance
		{
			get { return _instance; }
		}

		public List<IQuest> QuestList { get; private set; } = new List<IQuest>();

		public int NewVisibleQuestCount()
		{
			return QuestList.Count(quest => quest.IsVisible);
		}
	}
}
