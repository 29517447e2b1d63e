/*
 * Gives the game twelve quest task kinds of its own, numbered 101 to 112 within the framework's
 * QuestTaskType. It maps these, along with five of the framework's kinds, to the classes that
 * carry them out. RegisterQuestTasks builds that map of seventeen entries and hands each pair to
 * QuestTaskFactory.RegisterTaskType.
 */
using System;
using System.Collections.Generic;
using Belsavel.Quests;

namespace Belsavel.Game
{
	/// <summary>
	/// The game's own kinds of quest task, after the framework's QuestTaskType values.
	/// </summary>
	public static class AppQuestTaskType
	{
		/// <summary>
		/// Static readonly casts rather than enum members. Each number becomes a QuestTaskType
		/// value that the framework's enum does not name, so adding a kind takes a new number here
		/// and an entry in the map below.
		/// </summary>
		public static readonly QuestTaskType QuestTaskCollectRevenue = (QuestTaskType)101;
		public static readonly QuestTaskType QuestTaskSubmitOrderOnCell = (QuestTaskType)102;
		public static readonly QuestTaskType QuestTaskGainMasteryStar = (QuestTaskType)103;
		public static readonly QuestTaskType QuestTaskHaveMasteryStar = (QuestTaskType)104;
		public static readonly QuestTaskType QuestTaskHaveCityHallLevel = (QuestTaskType)105;
		public static readonly QuestTaskType QuestTaskPopulationHave = (QuestTaskType)106;
		public static readonly QuestTaskType QuestTaskPurchaseItem = (QuestTaskType)107;
		public static readonly QuestTaskType QuestTaskHarvestCraftWithItem = (QuestTaskType)108;
		public static readonly QuestTaskType QuestTaskStartCraftWithItem = (QuestTaskType)109;
		public static readonly QuestTaskType QuestTaskSocialTradingBuyItem = (QuestTaskType)110;
		public static readonly QuestTaskType QuestTaskSocialTradingSellItem = (QuestTaskType)111;
		public static readonly QuestTaskType QuestTaskTapOnCitizen = (QuestTaskType)112;

		/// <summary>
		/// Registers the task class of every kind of quest task with the task factory.
		/// </summary>
		public static void RegisterQuestTasks()
		{
			// The collection initializer adds each pair with Add, so two kinds sharing a number
			// would throw ArgumentException here, before any kind is registered.
			var taskClasses = new Dictionary<QuestTaskType, Type>
			{
				{ QuestTaskType.QuestTaskItemHave, typeof(HaveItemQuestTask) },
				{ QuestTaskType.QuestTaskItemHaveOnce, typeof(HaveItemOnceQuestTask) },
				{ QuestTaskType.QuestTaskOnBoardCompleteItemHave, typeof(HaveItemOnBoardQuestTask) },
				{ QuestTaskType.QuestTaskCompleteTimedOrder, typeof(CompleteTimedOrderQuestTask) },
				{ QuestTaskType.QuestTaskCompleteTimedOrderset, typeof(CompleteTimedOrdersetQuestTask) },
				{ QuestTaskCollectRevenue, typeof(CollectRevenueQuestTask) },
				{ QuestTaskSubmitOrderOnCell, typeof(CompleteOrderOnCellQuestTask) },
				{ QuestTaskGainMasteryStar, typeof(GainMasteryStarQuestTask) },
				{ QuestTaskHaveMasteryStar, typeof(HaveMasteryStarQuestTask) },
				{ QuestTaskHaveCityHallLevel, typeof(HaveCityHallLevelQuestTask) },
				{ QuestTaskPopulationHave, typeof(PopulationHaveQuestTask) },
				{ QuestTaskPurchaseItem, typeof(PurchaseItemQuestTask) },
				{ QuestTaskHarvestCraftWithItem, typeof(HarvestCraftWithItemQuestTask) },
				{ QuestTaskStartCraftWithItem, typeof(StartCraftWithItemQuestTask) },
				{ QuestTaskSocialTradingBuyItem, typeof(SocialTradingBuyItemQuestTask) },
				{ QuestTaskSocialTradingSellItem, typeof(SocialTradingSellItemQuestTask) },
				{ QuestTaskTapOnCitizen, typeof(TapOnCitizenQuestTask) }
			};
			foreach (KeyValuePair<QuestTaskType, Type> taskClass in taskClasses)
			{
				// Pairs are registered in the dictionary's enumeration order, which is not
				// guaranteed to follow the order written above.
				QuestTaskFactory.RegisterTaskType(taskClass.Key, taskClass.Value);
			}
		}
	}
}
