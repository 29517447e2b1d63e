using System.Collections.Generic;
using Belsavel.Quests;

namespace Belsavel.Game
{
	/// <summary>
	/// Works out what the quest indicator shows: None, InProgress for a quest still being worked
	/// on, or HasNew for a newly started visible quest.
	/// </summary>
	public class QuestStatusIndicatorModel
	{
		private const int kQuestIdNone = -1;
		
		public enum QuestStatus : int
		{
			None,
			InProgress,
			HasNew
		}
		
		private QuestStatus _questStatus = QuestStatus.None;
		private int _questId = kQuestIdNone;
		
		private HashSet<int> _pendingInProgressQuestIds = new HashSet<int>();
		
		public QuestStatusIndicatorModel ()
		{
		}
		
		public QuestStatus CurrentQuestStatus { get { return _questStatus; } }
		public int CurrentQuestId { get { return _questId; } }
		public int NewQuestCount {
			get {
				return VisibleQuestList.Instance.NewVisibleQuestCount();
			}
		}
		
		// When a quest is started or progresses while the player is in game
		// Do not interrupt existing "HasNew Quest" being displayed
		// Set as "InProgress" otherwise
		public void OnQuestProgress(IQuestTask task)
		{						
			IQuest quest = QuestManager.Instance.LoadQuestById(task.QuestId);
			if(quest == null || !quest.IsVisible)
			{
				// Early return - Trying to get a Quest that has not started
				// or is not SHOWN
				return;
			}
			
			if(_questStatus == QuestStatus.HasNew && _questId != quest.Id)
			{
				// Early return - Do not change when player has a new Quest 
				// awaiting to be completed / displayed
				return;
			}
			
			// A quest that can complete is no longer pending; the status only resets to None once
			// no pending quest remains.
			if(quest.CanComplete())
			{
				_pendingInProgressQuestIds.Remove(task.QuestId);
				if(_pendingInProgressQuestIds.Count == 0)
				{
					_questStatus = QuestStatus.None;
					_questId = kQuestIdNone;
				}
			}
			else
			{
				// Adding the same id twice has no effect; the most recently progressed quest
				// becomes the one shown.
				_pendingInProgressQuestIds.Add(task.QuestId);
				_questStatus = QuestStatus.InProgress;
				_questId = task.QuestId;
			}
		}
	
		/// <summary>
		/// HasNew always replaces the current status, even InProgress.
		/// </summary>
		public void OnQuestStarted(IQuest quest)
		{
			if(quest.IsVisible)
			{
				_questStatus = QuestStatus.HasNew;
				_questId = quest.Id;
			}
		}
		
		/// <summary>
		/// ShowQuestUI calls this, so opening the quest screen clears whatever the indicator was
		/// showing.
		/// </summary>
		public void Clear()
		{
			_pendingInProgressQuestIds.Clear();
			_questStatus = QuestStatus.None;
			_questId = kQuestIdNone;
		}
	}
};
