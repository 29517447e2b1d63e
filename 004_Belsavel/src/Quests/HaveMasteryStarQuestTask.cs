/*
 * Makes progress equal the current board's mastery star count from the item summaries model. Any
 * event received only triggers a resync through UpdateProgress, so progress is set rather than
 * accumulated.
 */
using Belsavel.Quests;

namespace Belsavel.Quests
{
    // QuestTask Have Mastery Stars
    internal class HaveMasteryStarQuestTask : QuestTask
    {
        public HaveMasteryStarQuestTask(GameContext.QuestTaskMessage message, IQuest quest) : base(message, quest) {}

        public override void AttachToEvents()
        {
            Events.EventManager.AttachListenerToEvent(Game.HaveMasteryStarEvent.GetSharedEvent(), this);
        }

        public override void DetachFromEvents()
        {
            Events.EventManager.DetachListenerForEvent(Game.HaveMasteryStarEvent.GetSharedEvent(), this);
        }

        protected override bool HandleReceivedEvent(Events.IEvent eventReceived)
        {
            // The event's type and contents are not checked; every received event leads to a
            // resync.
            return UpdateProgress();
        }

        public override bool UpdateProgress()
        {
            // Reads CurrentBoardValue, so progress follows the star count of the current board.
            int newStarCount = Core.GameContextModel<Items.ItemSummariesMessage, Game.AppItemSummaries>.Instance.MasteryStars.CurrentBoardValue;

            // Writes and returns true only on a change. For example, stored 7 and a count of 9
            // sets 9; equal values return false.
            if (newStarCount != GetProgress())
            {
                SetProgress(newStarCount);
                return true;
            }

            return false;
        }
        
        public override QuestTaskType GetTaskType()
        {
            return Game.AppQuestTaskType.QuestTaskHaveMasteryStar;
        }

        protected override void SetSendChangeEventMode()
        {
            _sendCEMode = SendQTChangeEventMode.NeverSend;
        }
    }
}
