using System;
using System.Collections.Generic;

namespace Belsavel.Quests
{
	/// <summary>
	/// A quest the user has: its id and what completing it gives.
	/// </summary>
	public interface IQuest
	{
		int Id { get; }
		List<IReward> Rewards { get; }
	}

	/// <summary>
	/// The user's quests; listeners hear of each quest completed.
	/// </summary>
	public class QuestManager : Singleton<QuestManager>
	{
		public static event Action<IQuest> OnQuestComplete = delegate { };
	}
}
