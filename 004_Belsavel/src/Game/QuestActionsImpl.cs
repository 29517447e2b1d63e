/*
 * Two quest actions each read an integer id from the second element of a command's components and
 * report success as a bool. One opens the quest UI only when that id names an active quest, while
 * the other runs a market highlight action for an item id. Both give a command string and the
 * game-specific priority.
 */
using System;
using Belsavel.Core;
using Belsavel.QuestActions;
using Belsavel.Quests;

namespace Belsavel.Game
{
    public class AppShowQuestIdQuestAction : IQuestAction
    {
        private const int INDEX_OF_ID = 1;

        public AppShowQuestIdQuestAction() { }

        public bool Perform(string[] commandComponents)
        {
            // At least two components are required, so a one-element array returns false before
            // any parsing.
            if (commandComponents.Length <= INDEX_OF_ID)
            {
                return false;
            }

            // Convert.ToInt32 throws on non-numeric or out-of-range text rather than returning
            // false.
            int questId = Convert.ToInt32(commandComponents[INDEX_OF_ID]);
            // An id that is not an active quest returns false and shows no UI.
            if (!QuestManager.Instance.IsActiveQuest(questId))
            {
                return false;
            }

            QuestUIManager.Instance.ShowQuestUI(questId);

            return true;
        }

        public string GetCommand()
        {
            return "showQuestId";
        }

        public QuestActionPriority GetPriority()
        {
            return QuestActionPriority.GameSpecific;
        }
    }

    public class HighLightItemInMarketAction : IQuestAction
    {
        private const int INDEX_OF_ITEM_ID = 1;

        public HighLightItemInMarketAction() { }

        public bool Perform(string[] commandComponents)
        {
            if (commandComponents.Length <= INDEX_OF_ITEM_ID)
            {
                return false;
            }

            // The item id is not checked here, so any integer that parses reaches the highlight
            // action and the method returns true.
            int itemId = Convert.ToInt32(commandComponents[INDEX_OF_ITEM_ID]);
            GameActionHighlightItemInMarket gameActionHighlight = new GameActionHighlightItemInMarket(itemId, true);
            gameActionHighlight.Execute();
            return true;
        }

        public string GetCommand()
        {
            return "highLightItemInMarket";
        }

        public QuestActionPriority GetPriority()
        {
            return QuestActionPriority.GameSpecific;
        }
    }
}
