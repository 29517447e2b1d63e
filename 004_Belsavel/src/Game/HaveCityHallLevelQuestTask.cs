/*
 * Makes progress mirror the player's current city hall level, read from the user info model,
 * instead of counting events. Both a level-up event and an UpdateProgress call copy the live level
 * into progress. As a result, progress equals the level, not the number of level-ups.
 */
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Events;
using Belsavel.Quests;

namespace Belsavel.Game
{
    // QuestTask Have City Hall Level
    internal class HaveCityHallLevelQuestTask : QuestTask
    {
        public HaveCityHallLevelQuestTask(GameContext.QuestTaskMessage message, IQuest quest) : base(message, quest)
        {
        }

        public override void AttachToEvents()
        {
            EventManager.AttachListenerToEvent(CityHallLevelUpEvent.GetSharedEvent(), this);
        }

        public override void DetachFromEvents()
        {
            EventManager.DetachListenerForEvent(CityHallLevelUpEvent.GetSharedEvent(), this);
        }

        protected override bool HandleReceivedEvent(IEvent eventReceived)
        {
            if (eventReceived as CityHallLevelUpEvent == null)
            {
                return false;
            }

            // This sets progress rather than adding to it, so progress jumps to the current level.
            // Nothing on the event itself is read.
            SetProgress(GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.CityHallLevel);
            return true;
        }
        
        public override QuestTaskType GetTaskType()
        {
            return AppQuestTaskType.QuestTaskHaveCityHallLevel;
        }

        protected override void SetSendChangeEventMode()
        {
            _sendCEMode = SendQTChangeEventMode.NeverSend;
        }

        public override bool UpdateProgress()
        {
            // Progress already holds a level here, so it is compared directly with the live level.
            int cityHallLevel = GetProgress();
            int newLevel = GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.CityHallLevel;
            // Writes and returns true only when the values differ. For example, stored 2 and live
            // level 3 sets 3 and returns true; equal values return false with no write.
            if (newLevel != cityHallLevel)
            {
                SetProgress(newLevel);
                return true;
            }

            return false;
        }
    }
}
