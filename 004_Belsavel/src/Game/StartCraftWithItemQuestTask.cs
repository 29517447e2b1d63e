/*
 * Uses the generic QuestTask, which takes the event type, task type and never-send mode through
 * its constructor. Each start craft event received adds one to progress.
 */
using Belsavel.Events;
using Belsavel.Quests;

namespace Belsavel.Game
{
    internal class StartCraftWithItemQuestTask : QuestTask<StartCraftWithItemIdEvent>
    {
        public StartCraftWithItemQuestTask(GameContext.QuestTaskMessage message, IQuest quest) :
            base(message, quest, AppQuestTaskType.QuestTaskStartCraftWithItem, SendQTChangeEventMode.NeverSend)
        {
        }

        protected override bool HandleReceivedEvent(StartCraftWithItemIdEvent startCraftEvent)
        {
            // The event's item id is not read here.
            AddToProgress(1.0f);
            return true;
        }
    }
}
