using System.Collections.Generic;
using System.Linq;
using Belsavel.Core.GameContext;
using Belsavel.Events;
using Belsavel.Items;

namespace Belsavel.Quests
{
	/// <summary>
	/// Decides whether an event's item counts for a task.
	/// </summary>
	public interface IRequirementMatcher
	{
		bool Matches(IMatchable matchable);
	}

	/// <summary>
	/// Matches an item event when its item passes every criterion it holds: the item id, category
	/// and subcategory each criterion sets (0 accepts any).
	/// </summary>
	public class QuestCriterionMatcher : IRequirementMatcher
	{
		private readonly List<QuestCriterionMessage> _criteria;

		public QuestCriterionMatcher(List<QuestCriterionMessage> criteria)
		{
			_criteria = criteria;
		}

		/// <summary>
		/// AND gives one matcher over all the criteria, OR one matcher per criterion.
		/// </summary>
		public static List<IRequirementMatcher> MakeMatchers(List<QuestCriterionMessage> criteria, QuestTaskCriterionType criterionType)
		{
			criteria = criteria ?? new List<QuestCriterionMessage>();
			if (criterionType == QuestTaskCriterionType.AND)
			{
				return new List<IRequirementMatcher> { new QuestCriterionMatcher(criteria) };
			}
			return criteria.Select(criterion => (IRequirementMatcher)new QuestCriterionMatcher(new List<QuestCriterionMessage> { criterion })).ToList();
		}

		public bool Matches(IMatchable matchable)
		{
			IItemMatchable itemMatchable = matchable as IItemMatchable;
			if (itemMatchable == null)
			{
				return false;
			}
			ICellBoardItem item = ItemFactory.LoadById<ICellBoardItem>(itemMatchable.ItemId);
			return _criteria.All(criterion => (criterion.itemId == 0 || criterion.itemId == itemMatchable.ItemId)
				&& (criterion.category == 0 || criterion.category == item.Category)
				&& (criterion.subCategory == 0 || criterion.subCategory == item.SubCategory));
		}
	}
}
