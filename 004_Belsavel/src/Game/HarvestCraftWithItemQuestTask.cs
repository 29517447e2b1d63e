using Belsavel.Events;
using Belsavel.Quests;

namespace Belsavel.Game
{
    // Quest Task Harvest Craft with item id Event -- when the user receives a harvest, 
    //  thus satisfying a behavior requirement
    internal class HarvestCraftWithItemQuestTask : QuestTask
    {
        public HarvestCraftWithItemQuestTask(GameContext.QuestTaskMessage message, IQuest quest) : base(message, quest)
        {
        }

        public override void AttachToEvents()
        {
            // Harvest craft with item id event contains the itemId of the item used
            EventManager.AttachListenerToEvent(HarvestCraftWithItemIdEvent.GetSharedEvent(), this);
        }

        /// <summary>
        /// Any harvest event counts as one; the item id in the event is not checked here, so any
        /// filtering happens elsewhere.
        /// </summary>
        protected override bool HandleReceivedEvent(IEvent eventReceived)
        {
            if (eventReceived as HarvestCraftWithItemIdEvent == null)
            {
                return false;
            }
            
            AddToProgress(1.0f);
            return true;
        }
        
        public override void DetachFromEvents()
        {
            EventManager.DetachListenerForEvent(HarvestCraftWithItemIdEvent.GetSharedEvent(), this);
        }

        public override QuestTaskType GetTaskType()
        {
            return AppQuestTaskType.QuestTaskHarvestCraftWithItem;
        }

        /// <summary>
        /// Change events are never sent for this task.
        /// </summary>
        protected override void SetSendChangeEventMode()
        {
            _sendCEMode = SendQTChangeEventMode.NeverSend;
        }
    }
}
