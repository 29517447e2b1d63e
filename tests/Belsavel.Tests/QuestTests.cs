/*
 * Checks how quests move. Tasks either advance on broadcast game events or read values from the
 * game, criteria decide on the user, items, the board and citizens, and items unlock by city hall
 * level. Quests 1 and 2 are loaded after StartBoard, while StartQuest puts quest 50 in place by
 * applying a server response that carries serialized quest and progress models. Change events sent
 * after a recorded count show which task steps reach the server: in these tests, counting tasks
 * send only for citizen taps, and have-item tasks send once complete.
 */
using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.API;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.GameContext;
using Belsavel.Events;
using Belsavel.Expansion;
using Belsavel.Game;
using Belsavel.Game.Items;
using Belsavel.GameModes;
using Belsavel.InputHandling;
using Belsavel.Items;
using Belsavel.QuestActions;
using Belsavel.Quests;
using Belsavel.Stubs;
using Belsavel.UI;
using UnityEngine;
using Xunit;
using static Belsavel.Tests.StartTests;

namespace Belsavel.Tests
{
    public class QuestTests
    {
        /// <summary>
        /// A citizen as the citizen responses will read it.
        /// </summary>
        private class Citizen : ICitizenTypeDatasource, ILastSeenTimeDatasource
        {
            public int CitizenType { get; set; }

            public long LastSeenTime { get; set; }
        }

        private static QuestTaskMessage Task(int index, QuestTaskType type, int target, params QuestCriterionMessage[] criteria)
        {
            // With no criteria passed, criteria becomes an empty list.
            return new QuestTaskMessage { taskIndex = index, type = (int)type, target = target, criteria = criteria.ToList() };
        }

        private static QuestCriterionMessage Item(int itemId)
        {
            return new QuestCriterionMessage { itemId = itemId };
        }

        /// <summary>
        /// Starts the game; then the server's answer brings quest 50, started, with the tasks.
        /// </summary>
        private static List<IQuestTask> StartQuest(params QuestTaskMessage[] tasks)
        {
            StartBoard();
            var quests = new QuestDictionaryMessage();
            quests.data[50] = new QuestMessage { id = 50, tasks = tasks.ToList() };
            var progress = new SharedQuestProgressMapMessage();
            progress.data[50] = new QuestProgressMessage { questId = 50 };
            // Keys and values pair by position; the progress entry is what makes quest 50 started.
            GameContextController.Instance.ApplyResponse(new ResponseMessage { modelKeys = new[] { "Quests", "QuestProgress" }, modelValues = new[] { quests.Serialize(), progress.Serialize() } });
            return ((Quest)QuestManager.Instance.LoadQuestById(50)).Tasks;
        }

        private static int[] Progress(List<IQuestTask> tasks)
        {
            return tasks.Select(task => task.GetProgress()).ToArray();
        }

        [Fact]
        public void TasksProgressOnTheirEventsAndTheQuestCompletesWithItsRewardsOnceAllAreDone()
        {
            StartBoard();
            var completed = new List<int>();
            System.Action<IQuest> heard = quest => completed.Add(quest.Id);
            QuestManager.OnQuestComplete += heard;
            // Quest 1 holds a revenue task and an item task; storing item 90 completes the second.
            List<IQuestTask> tasks = ((Quest)QuestManager.Instance.LoadQuestById(1)).Tasks;
            int received = GameServer.ReceivedChangeEvents.Count;

            EventManager.BroadcastEvent(CollectRevenueEvent.GetSharedEvent());
            int[] afterRevenue = Progress(tasks);
            int cash = UserInfo.Instance.Cash;
            // Finishing the last task completes the quest: the handler hears quest 1 once, the
            // quest is no longer active, and its rewards add 100 coins and bring item 61 to 2.
            BoardStorageManager.Instance.StoreBoardItem(90);
            QuestManager.OnQuestComplete -= heard;

            Assert.Equal(new[] { 1, 0 }, afterRevenue);
            Assert.Equal(new[] { 1 }, completed);
            Assert.False(QuestManager.Instance.IsActiveQuest(1));
            Assert.Equal(cash + 100, UserInfo.Instance.Cash);
            Assert.Equal(2, BoardStorageManager.Instance.UserItems[61].count);
            // Only the item task's step is sent, index 1 at progress 1; the revenue step sends
            // nothing.
            var taskEvent = Assert.Single(SentAfter<QuestTaskChangeEventMessage>(received));
            Assert.Equal(new[] { 1, 1, 1 }, new[] { taskEvent.questId, taskEvent.taskIndex, taskEvent.progress });
            Assert.Equal(1, Assert.Single(SentAfter<QuestCompleteChangeEventMessage>(received)).questId);
        }

        [Fact]
        public void PlanksBoughtAsMissingPartsAndSpentOnAnExpansionMoveTheHavePlanksTask()
        {
            StartBoard();
            // Task 1 of quest 1 counts planks held.
            IQuestTask planks = ((Quest)QuestManager.Instance.LoadQuestById(1)).Tasks[1];
            AppUserInfo.Instance.CityHallLevel = 4;
            GameObject sign = BoardExpansionFeature.GetActiveExpansionWithExpansionId(3);
            sign.GetComponent<TappableObject>().TapEnded();
            StandIn.RunFrames(1);
            AppExpansionView view = Object.FindObjectsOfType<AppExpansionView>().Single(shown => shown.gameObject.activeInHierarchy);
            // Buying the missing parts brings 3 planks; expanding spends them, so the task falls
            // back to 0.
            view.OnBuyAllTapped();
            int bought = planks.GetProgress();
            view.OnExpandTapped();

            Assert.Equal(3, bought);
            Assert.Equal(0, planks.GetProgress());
        }

        [Fact]
        public void CriteriaDecideOnTheUserTheBoardItemsAndCitizensAloneAndInGroups()
        {
            StartBoard();
            var appUser = AppUserInfo.Instance;
            var summaries = AppItemSummaries.Instance;
            var boardUtils = Singleton<CellBoardUtilsFactory>.Instance.GetCellBoardUtils();
            var fountain = ItemFactory.LoadById<AppItem>(40);
            var citizen = new Citizen { CitizenType = 2, LastSeenTime = TimeUtils.Now - 100 };
            var seenLongAgo = new LastSeenTimeCriterion<Citizen>(300);
            var shopkeeper = new CitizenTypeCriterion<Citizen>(2);

            // At level 3, bounds (3, 0) and (2, 3) pass while (4, 0) and (0, 2) fail: the first
            // number is a lowest level, the second a highest, and 0 leaves the highest open.
            Assert.Equal(new[] { true, false, false, true }, new[] {
                new CityHallLevelCriterion<AppUserInfo>(3, 0).IsCriterionMet(appUser), new CityHallLevelCriterion<AppUserInfo>(4, 0).IsCriterionMet(appUser),
                new CityHallLevelCriterion<AppUserInfo>(0, 2).IsCriterionMet(appUser), new CityHallLevelCriterion<AppUserInfo>(2, 3).IsCriterionMet(appUser) });
            // Passes when any listed quest is active: quest 2 is, quest 3 is not; null passes.
            Assert.Equal(new[] { true, false, true }, new[] {
                new ActiveQuestIdsCriterion<QuestManager>(new[] { 3, 2 }).IsCriterionMet(QuestManager.Instance),
                new ActiveQuestIdsCriterion<QuestManager>(new[] { 3 }).IsCriterionMet(QuestManager.Instance),
                new ActiveQuestIdsCriterion<QuestManager>(null).IsCriterionMet(QuestManager.Instance) });
            // Item 81 is missing from the board, while item 40 is on it.
            Assert.Equal(new[] { true, false }, new[] { new OnBoardMissingItemCriterion<ICellBoardUtils>(81).IsCriterionMet(boardUtils), new OnBoardMissingItemCriterion<ICellBoardUtils>(40).IsCriterionMet(boardUtils) });
            Assert.Equal(new[] { true, false, false }, new[] {
                new ItemCategoryCriterion<AppItem>(5, 0).IsCriterionMet(fountain), new ItemCategoryCriterion<AppItem>(5, 1).IsCriterionMet(fountain),
                new ItemCategoryCriterion<AppItem>(0, 0).IsCriterionMet(ItemFactory.LoadById<AppItem>(999)) });
            // Read at level 3, before the level change and the purchase below turn it false.
            bool readyAtLevel3 = new ReadyToUpgradeCityHallCriterion<AppItemSummaries>().IsCriterionMet(summaries);
            AppUserInfo.Instance.CityHallLevel = 4;
            Bought(21);
            Assert.True(readyAtLevel3);
            // After buying item 21, population is 50 of 60 and stars 3 of 6, a gap of about 0.33.
            // Against it, thresholds 0.3 and 0 pass and -0.3 fails.
            Assert.Equal(new[] { 50f / 60, 3f / 6 }, new[] { summaries.PopulationProgress(), summaries.MasteryStarProgress() });
            Assert.Equal(new[] { true, false, true, false }, new[] {
                new PopulationMasteryStarRatioCriterion<AppItemSummaries>(0.3f).IsCriterionMet(summaries), new PopulationMasteryStarRatioCriterion<AppItemSummaries>(-0.3f).IsCriterionMet(summaries),
                new PopulationMasteryStarRatioCriterion<AppItemSummaries>(0).IsCriterionMet(summaries), new ReadyToUpgradeCityHallCriterion<AppItemSummaries>().IsCriterionMet(summaries) });
            // Citizen type 2 was seen 100 seconds ago, under the 300 the second criterion needs.
            // Or passes with one criterion met, AllCriteria needs both, and Not turns the type
            // check false.
            Assert.Equal(new[] { true, false, true, false, false }, new[] {
                shopkeeper.IsCriterionMet(citizen), seenLongAgo.IsCriterionMet(citizen), shopkeeper.Or(seenLongAgo).IsCriterionMet(citizen),
                new AllCriteria<Citizen>(shopkeeper, seenLongAgo).IsCriterionMet(citizen), shopkeeper.Not().IsCriterionMet(citizen) });
        }

        [Fact]
        public void ItemsUnlockAtTheirCityHallLevelAndThoseNeedingAnEarlyUnlockOnlyOnceUnlocked()
        {
            StartBoard();
            System.Func<int, bool> unlocked = itemId => CellBoardItemCriteria.isUnlockedCriteria.IsCriterionMet(ItemFactory.LoadById<ICellBoardItem>(itemId));

            bool[] atLevel3 = { unlocked(40), unlocked(100), unlocked(41), unlocked(81) };
            AppUserInfo.Instance.CityHallLevel = 4;

            // At level 3, items 40 and 81 are unlocked and 100 and 41 are not; level 4 unlocks
            // 100.
            Assert.Equal(new[] { true, false, false, true }, atLevel3);
            Assert.True(unlocked(100));
        }

        [Fact]
        public void QuestTwoCountsOrdersAndStarsAndSkippingATaskSpendsItsGemsAndIsRefusedWhenTheUserCannotAffordIt()
        {
            StartBoard();
            List<IQuestTask> tasks = ((Quest)QuestManager.Instance.LoadQuestById(2)).Tasks;
            // With 2 orders already completed, the next delivery moves both of quest 2's tasks to
            // 1.
            Cell bakery = Built(30);
            ((AppCell)bakery).AppCellInfo.completedOrders = 2;
            Assert.True(bakery.GetComponent<BusinessCellBehaviour>().DeliverOrder());
            int[] afterFirstStar = Progress(tasks);
            int received = GameServer.ReceivedChangeEvents.Count;

            // The first skip pays 5 gems and sets task 0 to 2. Skipping the finished task again is
            // refused, and so is skipping task 1, which the remaining 35 gems cannot pay.
            bool skipped = tasks[0].Skip();
            bool skippedAgain = tasks[0].Skip();
            bool skippedUnaffordable = tasks[1].Skip();

            Assert.Equal(new[] { true, false, false }, new[] { skipped, skippedAgain, skippedUnaffordable });
            Assert.Equal(40 - 5, UserInfo.Instance.FavorAmount);
            Assert.Equal(new[] { 1, 1 }, afterFirstStar);
            Assert.Equal(new[] { 2, 1 }, Progress(tasks));
            var skip = Assert.Single(SentAfter<SkipQuestTaskChangeEventMessage>(received));
            Assert.Equal(new[] { 2, 0, 5 }, new[] { skip.questId, skip.taskIndex, skip.favorCost });
            // Task 1 is still open, so quest 2 stays active.
            Assert.True(QuestManager.Instance.IsActiveQuest(2));
        }

        [Fact]
        public void GoActionsOpenTheActiveQuestOrTheMarketAndRefuseOtherQuestsAndCommands()
        {
            StartBoard();
            IQuestTask task = ((Quest)QuestManager.Instance.LoadQuestById(1)).Tasks[1];
            System.Func<string, bool> shown = name => Object.FindObjectsOfType<View>().Any(view => view.name.StartsWith(name) && view.gameObject.activeSelf);

            // Quest 3 is not active, so showing it fails and no quest dialog opens.
            bool inactiveQuest = QuestActionManager.Instance.PerformAction("showQuestId 3");
            bool questShownEarly = shown("QuestDialog");
            Assert.True(QuestActionManager.Instance.PerformAction("showQuestId 1"));
            // The task's own action string opens the market slider.
            Assert.True(QuestActionManager.Instance.PerformAction(task.GetData().action));
            StandIn.RunFrames(1);

            Assert.False(inactiveQuest || questShownEarly);
            Assert.True(shown("QuestDialog") && shown("ShopSlider"));
            // goTo with an id is not a valid action, and showQuestId without an id fails.
            Assert.Equal(new[] { true, false, false }, new[] { QuestActionManager.Instance.IsValidAction("HighLightFeaturedCategoryInMarket"), QuestActionManager.Instance.IsValidAction("goTo 1"), QuestActionManager.Instance.PerformAction("showQuestId") });
        }

        [Fact]
        public void ItemsTheOrdersStillNeedAreMarkedWithThePartsOfTheirCraftsAndUnmarkedOnceHeld()
        {
            StartBoard();
            Bought(30);
            // 121 seconds after the bakery is bought it has orders, whose needs drive the markers.
            TimeUtils.SetNow(TimeUtils.Now + 121);
            StandIn.RunFrames(3);
            System.Func<int, bool> marked = itemId => RequiredItemsTrackerManager.HasRemainingRequirementForKey(itemId, RequiredItemsTrackerManager.BusinessOrderKey);

            // While item 40 is held it is required but has nothing left to gather; 90 and 61 are
            // unmarked.
            bool[] whileHeld = { RequiredItemsTrackerManager.IsRequiredForKey(40, RequiredItemsTrackerManager.BusinessOrderKey), marked(40), marked(90), marked(61) };
            BoardStorageManager.Instance.UnstoreItem(40);
            BoardStorageManager.Instance.UnstoreItem(40);
            // Taking both of item 40 out marks 40 and also 90, one of the parts of its craft.
            bool[] withoutFountains = { marked(40), marked(90) };
            BoardStorageManager.Instance.StoreBoardItem(90);
            BoardStorageManager.Instance.StoreBoardItem(90);
            // Holding two of item 90 clears its mark, while 40 stays marked until one is stored
            // again.
            bool[] withPlanks = { marked(40), marked(90) };
            BoardStorageManager.Instance.StoreBoardItem(40);

            Assert.Equal(new[] { true, false, false, false }, whileHeld);
            Assert.Equal(new[] { true, true }, withoutFountains);
            Assert.Equal(new[] { true, false }, withPlanks);
            Assert.False(marked(40));
            // Business order needs do not mark item 40 for the timed order key.
            Assert.False(RequiredItemsTrackerManager.IsRequiredForKey(40, RequiredItemsTrackerManager.TimedOrderKey));
        }

        [Fact]
        public void CountingTasksAddByTheirRuleAndOnlyTheCitizenTapSendsEachStep()
        {
            QuestTaskType[] types = { AppQuestTaskType.QuestTaskCollectRevenue, AppQuestTaskType.QuestTaskSubmitOrderOnCell, AppQuestTaskType.QuestTaskGainMasteryStar,
                AppQuestTaskType.QuestTaskSocialTradingSellItem, AppQuestTaskType.QuestTaskStartCraftWithItem, AppQuestTaskType.QuestTaskHarvestCraftWithItem, AppQuestTaskType.QuestTaskTapOnCitizen };
            // Seven counting tasks with target 10, each task's index matching its type's position.
            List<IQuestTask> tasks = StartQuest(types.Select((type, index) => Task(index, type, 10)).ToArray());
            int received = GameServer.ReceivedChangeEvents.Count;

            EventManager.BroadcastEvent(CollectRevenueEvent.GetSharedEvent());
            EventManager.BroadcastEvent(SubmitOrderOnCellEvent.GetSharedEvent());
            EventManager.BroadcastEvent(new GainMasteryStarEvent(2));
            EventManager.BroadcastEvent(new SocialTradingSellItemEvent(61, 4));
            EventManager.Broadcast(new StartCraftWithItemIdEvent(90));
            EventManager.BroadcastEvent(HarvestCraftWithItemIdEvent.GetSharedEvent());
            EventManager.BroadcastEvent(TapOnCitizenEvent.GetSharedEvent());
            EventManager.BroadcastEvent(TapOnCitizenEvent.GetSharedEvent());

            // Each event adds by its rule: one for each plain event, 2 for the star event, 4 for
            // the sale of item 61, and one for each of the two citizen taps.
            Assert.Equal(new[] { 1, 1, 2, 4, 1, 1, 2 }, Progress(tasks));
            // Only the citizen tap task sends its steps.
            Assert.Equal(new[] { "6:1", "6:2" }, SentAfter<QuestTaskChangeEventMessage>(received).Select(e => e.taskIndex + ":" + e.progress));
        }

        [Fact]
        public void ValueTasksReadTheGameAndPopulationIsReadAgainOnlyAfterRoadEditing()
        {
            List<IQuestTask> tasks = StartQuest(Task(0, AppQuestTaskType.QuestTaskHaveCityHallLevel, 10), Task(1, AppQuestTaskType.QuestTaskHaveMasteryStar, 10), Task(2, AppQuestTaskType.QuestTaskPopulationHave, 100));

            int[] atStart = Progress(tasks);
            AppUserInfo.Instance.CityHallLevel = 4;
            EventManager.BroadcastEvent(new CityHallLevelUpEvent());
            // Tapping the road cell in the market enters road edit mode, and the purchase is made
            // while editing.
            MarketCell(7, "Road").OnItemTapped();
            Bought(21);
            // Population still reads 30 during the edit; after confirming it reads 50.
            int duringRoadEdit = tasks[2].GetProgress();
            Object.FindObjectOfType<HUDView>().OnRoadEditModeConfirmButtonPressed();

            // At the start: level 3, 3 stars and population 30. The level-up event moves only the
            // first task.
            Assert.Equal(new[] { 3, 3, 30 }, atStart);
            Assert.Equal(30, duringRoadEdit);
            Assert.Equal(new[] { 4, 3, 50 }, Progress(tasks));
        }

        [Fact]
        public void HaveItemTasksCountTheirItemsOnAndOffTheBoardAndSendOnceComplete()
        {
            // Tasks 0 and 1 pair category 5 with items 40 and 20, task 2 counts items 40 and 20 on
            // the board, task 3 counts item 40 once, and task 4 counts purchases of item 10.
            List<IQuestTask> tasks = StartQuest(
                Task(0, QuestTaskType.QuestTaskItemHave, 3, new QuestCriterionMessage { category = 5 }, Item(40)),
                Task(1, QuestTaskType.QuestTaskItemHave, 3, new QuestCriterionMessage { category = 5 }, Item(20)),
                Task(2, QuestTaskType.QuestTaskOnBoardCompleteItemHave, 5, Item(40), Item(20)),
                Task(3, QuestTaskType.QuestTaskItemHaveOnce, 3, Item(40)),
                Task(4, AppQuestTaskType.QuestTaskPurchaseItem, 1, Item(10)));
            int received = GameServer.ReceivedChangeEvents.Count;

            int[] atStart = Progress(tasks);
            // Taking one item 40 out of storage lowers task 0 to 2, while the board task and the
            // once-task keep their values.
            BoardStorageManager.Instance.UnstoreItem(40);
            int[] afterLosingOne = Progress(tasks);
            Bought(10);
            BoardStorageManager.Instance.StoreBoardItem(40);

            Assert.Equal(new[] { 3, 0, 4, 3, 0 }, atStart);
            Assert.Equal(new[] { 2, 0, 4, 3, 0 }, afterLosingOne);
            Assert.Equal(new[] { 3, 0, 4, 3, 1 }, Progress(tasks));
            // Steps are sent only on completion: the purchase at 1, and task 0 when storing item
            // 40 brings it back to 3. Task 3 was complete from the start and sends nothing.
            Assert.Equal(new[] { "4:1", "0:3" }, SentAfter<QuestTaskChangeEventMessage>(received).Select(e => e.taskIndex + ":" + e.progress));
        }
    }
}
