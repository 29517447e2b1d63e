/*
 * Makes progress track the total population in the item summaries model. The task listens to game
 * mode enter and leave events as well as population changes. Entering road edit mode removes the
 * population handler, and entering any other mode restores it. _listeningToPopulation records
 * whether the handler is attached, so it is never added or removed twice. Leaving road edit mode
 * triggers one resync, and the task reports progress if the total changed.
 */
using Belsavel.Core;
using Belsavel.GameModes;
using Belsavel.Quests;

namespace Belsavel.Game
{
    // Monitors population count. If poplulation count changes, then the quest will be updated 
    // Population count is only updated when out of road edit mode
    internal class PopulationHaveQuestTask : QuestTask
    {
        /// <summary>
        /// True while HandleOnPopulationChanged is subscribed. It starts true because
        /// AttachToEvents adds that handler without checking the mode.
        /// </summary>
        private bool _listeningToPopulation;

        public PopulationHaveQuestTask(GameContext.QuestTaskMessage message, IQuest quest) : base(message, quest)
        {
            _listeningToPopulation = true;
        }

        public override void AttachToEvents()
        {
            // We'll subscribe/unsubscribe to population depending on whether road edit mode is active to avoid false
            // quest positives. Done this way to avoid constantly comparing the mode stack on every population change.
            GameMode.DidEnterGameModeEvent += HandleOnGameModeEnter;
            GameMode.DidLeaveGameModeEvent += HandleOnGameModeLeave;
            AppItemSummaries.OnPopulationChanged += HandleOnPopulationChanged;
        }

        public override void DetachFromEvents()
        {
            GameMode.DidEnterGameModeEvent -= HandleOnGameModeEnter;
            GameMode.DidLeaveGameModeEvent -= HandleOnGameModeLeave;
            AppItemSummaries.OnPopulationChanged -= HandleOnPopulationChanged;
        }

        private void HandleOnGameModeEnter(System.Type modeType)
        {
            // Road edit mode drops the population handler. Entering any other mode re-adds it, but
            // only if it had been dropped.
            if (modeType == typeof (RoadEditMode))
            {
                if (_listeningToPopulation)
                {
                    AppItemSummaries.OnPopulationChanged -= HandleOnPopulationChanged;
                    _listeningToPopulation = false;
                }
            }
            else if (_listeningToPopulation == false)
            {
                AppItemSummaries.OnPopulationChanged += HandleOnPopulationChanged;
                _listeningToPopulation = true;
            }
        }

        private void HandleOnGameModeLeave(System.Type modeType)
        {
            if ( modeType == typeof (RoadEditMode))
            {
                // Leaving road edit mode does not re-add the handler; it only resyncs progress.
                // This picks up any population change made while population events were ignored.
                if (UpdateProgress())
                {
                    OnTaskProgressed();
                }
            }
        }

        private void HandleOnPopulationChanged()
        {
            if (UpdatePopulation())
            {
                OnTaskProgressed();
            }
        }

        private bool UpdatePopulation()
        {
            // Returns false without touching progress while the item summaries model has no
            // instance.
            if (GameContextModel<Belsavel.Items.ItemSummariesMessage, AppItemSummaries>.Instance == null)
            {
                return false;
            }
            
            int newPopulation = GameContextModel<Belsavel.Items.ItemSummariesMessage, AppItemSummaries>.Instance.Population.TotalValue;
            // Only a changed total is written. For example, stored 40 and a total of 45 sets 45
            // and returns true, while an equal total returns false.
            if (newPopulation == GetProgress())
            {
                return false;
            }
            
            SetProgress(newPopulation);
            return true;
        }

        /// <summary>
        /// Whatever event arrives, progress is resynced from the model instead of being counted
        /// from the event.
        /// </summary>
        protected override bool HandleReceivedEvent(Belsavel.Events.IEvent eventReceived)
        {
            return UpdatePopulation();
        }       

        public override bool UpdateProgress()
        {
            return UpdatePopulation();
        }

        public override QuestTaskType GetTaskType()
        {
            return AppQuestTaskType.QuestTaskPopulationHave;
        }

        protected override void SetSendChangeEventMode()
        {
            _sendCEMode = SendQTChangeEventMode.NeverSend;
        }
    }
}
