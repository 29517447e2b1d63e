/*
 * Counts taps on citizens. The task listens to the shared tap on citizen event and adds one to
 * progress for each event received.
 */
using Belsavel.Events;
using Belsavel.Quests;

namespace Belsavel.Game
{
    // Quest Task Tap On Citizen QUest Task -- when the user taps on a citizen, thus satisfying a behavior requirement
    internal class TapOnCitizenQuestTask : QuestTask
    {
        public TapOnCitizenQuestTask(GameContext.QuestTaskMessage message, IQuest quest) : base(message, quest) {}


        public override void AttachToEvents()
        {
            EventManager.AttachListenerToEvent(TapOnCitizenEvent.GetSharedEvent(), this);
        }

        public override void DetachFromEvents()
        {
            EventManager.DetachListenerForEvent(TapOnCitizenEvent.GetSharedEvent(), this);
        }

        protected override bool HandleReceivedEvent(IEvent eventReceived)
        {
            // Any other event type returns false and leaves progress untouched.
            if (eventReceived is TapOnCitizenEvent)
            {
                AddToProgress(1.0f);
                return true;
            }

            return false;
        }

        public override QuestTaskType GetTaskType()
        {
            return AppQuestTaskType.QuestTaskTapOnCitizen;
        }

        protected override void SetSendChangeEventMode()
        {
            // Unlike the other counting tasks here, this one always sends a change event when its
            // progress changes.
            _sendCEMode = SendQTChangeEventMode.AlwaysSend;
        }
    }
}
