/*
 * A quest action run by the command "HighLightFeaturedCategoryInMarket" that highlights the market
 * category slot at index (0, 0) and always reports success.
 */
using Belsavel.QuestActions;

namespace Belsavel.Game
{
	public class AppHighLightFeaturedCategoryInMarketQuestAction : IQuestAction
	{
		public AppHighLightFeaturedCategoryInMarketQuestAction()
		{
		}

		/// <summary>
		/// The command components are ignored, and the action always targets slot (0, 0).
		/// </summary>
		public bool Perform(string[] commandComponents)
		{
			AppCategorySlotDisplayIndex highlightIndex = new AppCategorySlotDisplayIndex(0, 0);
			GameActionHighlightCategoryInMarket action = new GameActionHighlightCategoryInMarket(highlightIndex);
			action.Execute();

			return true;
		}

		public string GetCommand()
		{
			return "HighLightFeaturedCategoryInMarket";
		}

		public QuestActionPriority GetPriority()
		{
			return QuestActionPriority.GameSpecific;
		}
	}
} // namespace
