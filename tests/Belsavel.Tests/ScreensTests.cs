/*
 * Drives the game's screens end to end through their button handlers and checks what they show and
 * change: quests and their conversations, the boardwalk's order sets, mastered-business crates,
 * city hall level-ups, the market, server notices, the permits tutorial and gem upsells. Every
 * test starts a board through the StartTests helpers, then moves the game on with
 * StandIn.RunFrames and the clock with TimeUtils.SetNow. Most tests gather their observations
 * first and assert them together at the end. Private helpers read label texts, the names of the
 * dialogs attached to the main view manager, and the single active view or the collection cell at
 * an index. Setup helpers build the boardwalk, crate, city hall and quest states that several
 * tests share.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.API;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.GameContext;
using Belsavel.Core.Protobuf;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.Game.DisplayNotice;
using Belsavel.Game.WorldEvent;
using Belsavel.InputHandling;
using Belsavel.Items;
using Belsavel.JalneLio;
using Belsavel.Quests;
using Belsavel.Stubs;
using Belsavel.Tutorials;
using Belsavel.UI;
using Belsavel.WorldEvent;
using UnityEngine;
using Xunit;
using static Belsavel.Tests.StartTests;

namespace Belsavel.Tests
{
    public class ScreensTests
    {
        /// <summary>
        /// Keeps the gems each gem upsell shown asked for, in order.
        /// </summary>
        private class GemUpsell : MonoBehaviour, IConfigurable<NotEnoughGemsViewController>
        {
            /// <summary>
            /// Static, so values from every configured dialog land in one list that outlives each
            /// test; the gem test clears it before use.
            /// </summary>
            public static readonly List<int> GemsNeeded = new List<int>();

            /// <summary>
            /// Appends, so the list keeps the order in which Configure was called.
            /// </summary>
            public void Configure(NotEnoughGemsViewController controller)
            {
                GemsNeeded.Add(controller.GemsNeeded);
            }
        }

        private static HUDView Hud
        {
            // Looked up again on every access, so it finds the HUD of the board the current test
            // started.
            get { return Object.FindObjectOfType<HUDView>(); }
        }

        /// <summary>
        /// The texts of the labels in the field (the prefab's child of that name) of the views.
        /// </summary>
        private static string[] Labels<T>(string field) where T : Component
        {
            // Only active views count, ordered by local x; OrderBy is stable, so views with equal
            // x keep the order FindObjectsOfType gave. A view without a child of that name makes
            // Find return null and the call throw.
            return Object.FindObjectsOfType<T>().Where(view => view.gameObject.activeInHierarchy).OrderBy(view => view.transform.localPosition.x)
                .Select(view => view.transform.Find(field).GetComponent<FontController>().text).ToArray();
        }

        private static string[] Dialogs()
        {
            // Tests compare this as an ordered array, e.g. { "CityHallDialog", "CityHallTooltip" }
            // when a tooltip sits over its dialog.
            return ViewManagerRegistry.MainViewManager.GetAttachedViews().Select(view => view.name).ToArray();
        }

        private static T Shown<T>() where T : Component
        {
            // One frame first lets a view opened by the previous call become active before the
            // search.
            StandIn.RunFrames(1);
            // Single throws on none or on several active views, so each call also asserts that
            // exactly one view of the type is shown.
            return Object.FindObjectsOfType<T>().Single(view => view.gameObject.activeInHierarchy);
        }

        /// <summary>
        /// The collection view's cell at the index, once the cells reloaded before have gone.
        /// </summary>
        private static T Cell<T>(int index) where T : Component, ICollectionViewElement
        {
            // Unlike Shown, inactive cells are counted too, so Single also fails if an old cell
            // with the same Index is still around after the frame.
            StandIn.RunFrames(1);
            return Object.FindObjectsOfType<T>().Single(cell => cell.Index == index);
        }

        /// <summary>
        /// The boardwalk placed, unlocked, repaired and built, its set started.
        /// </summary>
        private static Cell ReadyBoardwalk()
        {
            StartBoard();
            AppUserInfo.Instance.CityHallLevel = 4;
            Cell cell = BoughtInMarket(6, 140);
            StandIn.RunFrames(2);
            // Asserting here makes a refused repair fail the setup itself, not some later check in
            // the test.
            Assert.True(cell.GetComponent<AppTimedOrderSetBehaviour>().RepairItem());
            StandIn.RunFrames(1);
            // The clock jump is followed by four frames so the cell acts on the new time before it
            // is returned.
            TimeUtils.SetNow(TimeUtils.Now + 601);
            StandIn.RunFrames(4);
            return cell;
        }

        /// <summary>
        /// The server's answer brings the user's quests: quest 1, and the new ones.
        /// </summary>
        private static void ServerStartsQuests(params int[] newQuests)
        {
            var progress = new SharedQuestProgressMapMessage();
            // Quest 1 is always in the map and never marked new. Calling with no ids therefore
            // sends a map of quest 1 alone, which drops any quest a previous call marked new.
            progress.data[1] = new QuestProgressMessage { questId = 1 };
            foreach (int quest in newQuests)
            {
                // A repeated id just overwrites the same key, so it counts once.
                progress.data[quest] = new QuestProgressMessage { questId = quest, isNew = true };
            }
            ServerSends("QuestProgress", progress);
        }

        [Fact]
        public void TheQuestScreenListsQuestsTasksAndRewardsActsSkipsAndAStartedQuestTalksFirstThenACompletedOneSlidesIn()
        {
            StartBoard();
            Hud.OnQuestButtonPressed();
            // Only waits a frame and checks that the quest button opened exactly one QuestView.
            Shown<QuestView>();
            string[] taskTitles = Labels<QuestTaskItemView>("_titleLabel");
            string[] progress = Labels<QuestTaskItemView>("_progressLabel");
            string[] rewards = Labels<RewardView>("_amountLabel");
            // The action button of task 1 ("Have planks") is expected to open the market, seen as
            // the ShopSlider dialog.
            Cell<QuestTaskItemView>(1).OnActionButtonPressed();
            string[] afterAction = Dialogs();
            Shown<ShopView>().OnCloseButtonPressed();
            Hud.OnQuestButtonPressed();
            // Toggling list cell 1 selects the second quest listed, whose tasks are then shown.
            Cell<QuestListItemView>(1).OnToggleValueChanged(true);
            Cell<QuestTaskItemView>(0).OnSkipButtonPressed();
            // A frame lets the task cells refresh after the skip, giving "2/2" for the skipped
            // task and "0/4" for the other.
            StandIn.RunFrames(1);
            string[] skipped = Labels<QuestTaskItemView>("_progressLabel");
            Shown<QuestView>().OnCloseButtonTapped();

            // Marking quest 3 new is what opens the conversation; the left text is read before the
            // first NextTapped and the right one after it.
            ServerStartsQuests(3);
            QuestConversationView conversation = Shown<QuestConversationView>();
            string said = conversation.transform.Find("_leftCharacterText").GetComponent<FontController>().text;
            conversation.NextTapped();
            string answered = conversation.transform.Find("_rightCharacterText").GetComponent<FontController>().text;
            conversation.NextTapped();
            string[] afterTalk = Dialogs();
            // Cash is read after the talk, so the later check of cash + 100 counts only the
            // completion reward labelled "100".
            int cash = UserInfo.Instance.Cash;
            // The conversation leaves the QuestDialog open (afterTalk), so it is closed before
            // completing quest 1.
            Shown<QuestView>().OnCloseButtonTapped();
            // Skipping every task of quest 1 completes it, which shows the completion slider with
            // the same rewards the list showed.
            QuestManager.Instance.LoadQuestById(1).Tasks.ForEach(task => task.Skip());
            Shown<QuestCompleteView>();
            string[] sliderRewards = Labels<RewardView>("_amountLabel");
            // After 100 frames the slider has gone, so no dialog whose name starts with "Quest" is
            // left.
            StandIn.RunFrames(100);

            Assert.Equal(new[] { "Collect revenue", "Have planks" }, taskTitles);
            Assert.Equal(new[] { "0/1", "0/1" }, progress);
            Assert.Equal(new[] { "100", "1" }, rewards);
            Assert.Equal(new[] { "ShopSlider" }, afterAction);
            Assert.Equal(new[] { "2/2", "0/4" }, skipped);
            Assert.Equal(new[] { "The old boardwalk could bring us visitors.", "Leave it to me, mayor!" }, new[] { said, answered });
            Assert.Equal(new[] { "QuestDialog" }, afterTalk);
            Assert.Equal(new[] { "100", "1" }, sliderRewards);
            Assert.Equal(cash + 100, UserInfo.Instance.Cash);
            Assert.Empty(Dialogs().Where(name => name.StartsWith("Quest")));
        }

        [Fact]
        public void SkippingTheLastOpenTaskOfTheLastQuestListedCompletesItAndLogsTheSkipForIt()
        {
            StartBoard();
            // The balance starts at 505 and must end at 0 after the two skips, while the tracked
            // event for the last skip reports 500.
            UserInfo.Instance.FavorAmount = 505;
            // Counting first makes SentAfter return only the change events this test's skips
            // caused.
            int received = GameServer.ReceivedChangeEvents.Count;
            Hud.OnQuestButtonPressed();
            Cell<QuestListItemView>(1).OnToggleValueChanged(true);
            Cell<QuestTaskItemView>(0).OnSkipButtonPressed();
            Cell<QuestTaskItemView>(1).OnSkipButtonPressed();
            var sent = SentAfter<IChangeEvent>(received);
            // The last quest-category event is the one tracked for the final skip, which completes
            // quest 2.
            var logged = JalneLioService.TrackedEvents.Last(e => e.Category == QuestTracker.CAT_QUEST).Fields;

            Assert.Equal(0, UserInfo.Instance.FavorAmount);
            Assert.Equal(new[] { 0, 1 }, sent.OfType<SkipQuestTaskChangeEventMessage>().Select(e => e.taskIndex));
            Assert.Equal(2, sent.OfType<QuestCompleteChangeEventMessage>().Single().questId);
            Assert.Equal(new[] { "SkipQuest", "Success", "2", "1", "500" }, new[] { logged["Action"], logged["Result"], logged["QuestId"], logged["Position"], logged["GemsSpent"] });
            // Completing the quest by skipping is expected to close the quest dialog as well.
            Assert.DoesNotContain("QuestDialog", Dialogs());
        }

        [Fact]
        public void TheBoardwalkRemindsOpensDeliversAndBuysOrdersPopsTheSetsBalloonsShowsItsTiersAndRefreshesForGems()
        {
            Cell boardwalk = ReadyBoardwalk();
            // Two of item 90 in storage bring up the reminder; its action opens the boardwalk
            // dialog, read after 60 frames.
            BoardStorageManager.Instance.StoreBoardItem(90);
            BoardStorageManager.Instance.StoreBoardItem(90);
            StandIn.RunFrames(2);
            Shown<TimedOrderSetReminderView>().ActionButtonPressed();
            StandIn.RunFrames(60);
            string[] reminded = Dialogs();
            // The items are taken out again after the reminder, before the orders are handled.
            BoardStorageManager.Instance.RemoveItem(90, 2);
            int coins = UserInfo.Instance.Cash, gems = UserInfo.Instance.FavorAmount, buyGems = AppTimedOrderSetManager.Instance.GetFavorSpeedupCostForOrder(1);
            // ticketsHeldBack is the displayed ticket value minus the real amount, so the display
            // check at the end allows for that same gap.
            int tickets = (int)CurrencyManager.Instance.GetUserCurrency(1).Amount, ticketsHeldBack = DisplayValueManager.GetDisplayValue<int>(AppDisplayValueManager.kBoardwalkTicketsKey) - tickets;
            // Order 0 is delivered, order 1 bought for gems and order 2 delivered, with 40 frames
            // after each for its effects.
            Cell<TimedOrderSetItemView>(0).DeliverButtonPressed();
            StandIn.RunFrames(40);
            Cell<TimedOrderSetItemView>(1).OnBuyButtonPressed();
            StandIn.RunFrames(40);
            Cell<TimedOrderSetItemView>(2).DeliverButtonPressed();
            StandIn.RunFrames(40);
            string[] completed = Dialogs();
            // Single asserts the order-complete dialog is the only one attached before hiding it.
            ViewManagerRegistry.MainViewManager.GetAttachedViews().Single().GetComponent<Dialog>().Hide();
            Shown<TimedOrderSetRewardItemView>().OnRewardTapped();
            // The reward dialog is still up after 90 frames and gone after 100 more, which is what
            // popping and popped record.
            StandIn.RunFrames(90);
            string[] popping = Dialogs();
            StandIn.RunFrames(100);
            string[] popped = Dialogs();
            // Tapping the boardwalk cell reopens its order set view for the tier info and the
            // refresh.
            boardwalk.GetComponent<TappableObject>().TapEnded();
            Shown<TimedOrderSetView>().OnRewardInfoPressed();
            TimedOrderSetRewardInfoView info = Shown<TimedOrderSetRewardInfoView>();
            // The tier labels are asserted as "x5" and "x10".
            string[] tiers = new[] { "Tier1Label", "Tier2Label" }.Select(label => info.transform.Find(label).GetComponent<FontController>().text).ToArray();
            info.OnClosePressed();
            // The refresh price is read before refreshing, so the gem check uses the price the
            // user pays.
            int refreshGems = AppTimedOrderSetManager.Instance.GetFavorSpeedupCostRefreshOrderset();
            Shown<TimedOrderSetView>().OnRefreshPressed();
            Shown<TimedOrderSetRefreshConfirmView>().OnConfirmRefreshPressed();

            Assert.Equal(new[] { "BoardwalkDialog" }, reminded);
            Assert.Equal(new[] { "BoardwalkOrderCompleteDialog" }, completed);
            Assert.Equal(new[] { "BoardwalkRewardDialog" }, popping);
            Assert.Empty(popped);
            Assert.Equal(new[] { "x5", "x10" }, tiers);
            Assert.Equal(coins + 100 + 120 + 150, UserInfo.Instance.Cash);
            Assert.Equal(gems - buyGems - refreshGems, UserInfo.Instance.FavorAmount);
            // Both costs must be above zero, or the gem check at 214 would pass without any gems
            // spent.
            Assert.True(buyGems > 0 && refreshGems > 0);
            Assert.Equal(tickets + 5, CurrencyManager.Instance.GetUserCurrency(1).Amount);
            Assert.Equal(tickets + 5 + ticketsHeldBack, DisplayValueManager.GetDisplayValue<int>(AppDisplayValueManager.kBoardwalkTicketsKey));
            Assert.Empty(Dialogs());
        }

        /// <summary>
        /// A new bakery built and mastered by its fifteenth order: its crate shows.
        /// </summary>
        private static MasteredBusinessRewardView MasteredBakeryCrate()
        {
            StartBoard();
            // The first delivery must succeed; then completedOrders is set to 14 so that the next
            // delivery is the fifteenth.
            Cell bakery = Built(30);
            Assert.True(bakery.GetComponent<BusinessCellBehaviour>().DeliverOrder());
            ((AppCell)bakery).AppCellInfo.completedOrders = 14;
            // The clock jump and a frame come between the two deliveries, and the second one must
            // also return true.
            TimeUtils.SetNow(TimeUtils.Now + 301);
            StandIn.RunFrames(1);
            Assert.True(bakery.GetComponent<BusinessCellBehaviour>().DeliverOrder());
            return Shown<MasteredBusinessRewardView>();
        }

        [Fact]
        public void AMasteredBusinessCratePopsItsPrizesThatFlyToTheHudThenItsPermitGoesToTheMarket()
        {
            MasteredBusinessRewardView crate = MasteredBakeryCrate();
            // Storage counts are taken before the crate opens, so the later check sees only what
            // the crate added.
            Dictionary<int, int> stored = new[] { 61, 70, 130 }.ToDictionary(item => item, item => BoardStorageManager.Instance.GetNumberInStorage(item));
            crate.OnCrateTapped();
            string[] prizes = Labels<MysteryBoxRewardCellView>("quantityLabel");
            crate.OnCollectTapped();
            // Forty frames let the prizes leave; the permit container must be active by then.
            StandIn.RunFrames(40);
            bool permitShown = crate.transform.Find("_permitContainer").gameObject.activeSelf;
            crate.OnPermitCollectTapped();
            StandIn.RunFrames(2);

            Assert.Equal(new[] { "x2", "x3" }, prizes);
            Assert.True(permitShown);
            // Storage grows by 2, 3 and 1 for items 61, 70 and 130; the first two match the "x2"
            // and "x3" prize labels.
            Assert.Equal(new[] { 2, 3, 1 }, new[] { 61, 70, 130 }.Select(item => BoardStorageManager.Instance.GetNumberInStorage(item) - stored[item]));
            Assert.Empty(Object.FindObjectsOfType<MysteryBoxRewardCellView>());
            // After the permit is collected, the market slider is the only dialog attached.
            Assert.Equal(new[] { "ShopSlider" }, Dialogs());
        }

        /// <summary>
        /// The city hall upgraded to level 4 and its upgrade completed: the level-up dialog shows.
        /// </summary>
        private static CityHallLevelUpView NewCityHallLevel()
        {
            StartBoard();
            // Cell id 1 is taken as the city hall; its upgrade must start, and after the clock
            // jump and two frames UpgradeComplete is called directly.
            var cityHall = CellRegistry.Instance.GetCellById(1).GetComponent<CityHallCellBehaviour>();
            Assert.True(cityHall.UpgradeBuilding());
            TimeUtils.SetNow(TimeUtils.Now + 3601);
            StandIn.RunFrames(2);
            cityHall.UpgradeComplete();
            return Shown<CityHallLevelUpView>();
        }

        [Fact]
        public void ANewCityHallLevelListsWhatItUnlocksWithTheRawGoodsTooltipAndTheCityHallShowsItsInfoTooltips()
        {
            CityHallLevelUpView levelUp = NewCityHallLevel();
            string level = levelUp.transform.Find("_cityHallLevelText").GetComponent<FontController>().text;
            string[] unlocked = Labels<CityHallLevelUpItemView>("_nameText");
            // Cell 3 is the fourth unlocked item, "Fountain Kit", whose tooltip shows its name and
            // "4".
            Cell<CityHallLevelUpItemView>(3).OnCellTapped();
            RawGoodsTooltipView rawGood = Shown<RawGoodsTooltipView>();
            string[] rawGoodTexts = new[] { "_itemName", "_lockedText" }.Select(field => rawGood.transform.Find(field).GetComponent<FontController>().text).ToArray();
            levelUp.OnClosePressed();
            StandIn.RunFrames(1);
            // Closing the level-up dialog must take the raw-goods tooltip with it.
            bool tooltipLeft = Object.FindObjectsOfType<RawGoodsTooltipView>().Any();
            Hud.OnCityHallButtonPressed();
            CityHallView info = Shown<CityHallView>();
            info.OnPopulationInfoPressed();
            bool population = Shown<CityHallInfoTooltipView>().transform.Find("_populationView").gameObject.activeSelf;
            // Shown after both info buttons finds a single active tooltip, so one tooltip view
            // serves population and mastery in turn.
            info.OnMasteryInfoPressed();
            CityHallInfoTooltipView mastery = Shown<CityHallInfoTooltipView>();

            Assert.Equal("4", level);
            Assert.Equal(new[] { "Trading Post", "Big Sawmill", "Broken Boardwalk", "Fountain Kit" }, unlocked);
            Assert.Equal(new[] { "Fountain Kit", "4" }, rawGoodTexts);
            Assert.False(tooltipLeft);
            Assert.True(population);
            Assert.True(mastery.transform.Find("_masteryView").gameObject.activeSelf);
            Assert.Equal(new[] { "CityHallDialog", "CityHallTooltip" }, Dialogs());
        }

        [Fact]
        public void AWorldEventPrizeUnlocksItsItemOnceAndTheMarketSellsIt()
        {
            StartBoard();
            // Both user rewards unlock the same item 41, so the test shows the unlock happens once
            // even though two rewards name it.
            ServerSends("WorldEvent", new AppWorldEventMessage { baseWorldEvent = new WorldEventMessage { id = 2, itemId = 150, userThresholds = new[] { 5, 10 }, endRewardTime = 4000000000,
                userRewards = new[] { new WorldEventItemRewardMessage { itemId = 41, isUnlock = true }, new WorldEventItemRewardMessage { itemId = 41, isUnlock = true } } } });
            ServerSends("UserWorldEvent", new UserWorldEventMessage { worldEventId = 2 });
            int received = GameServer.ReceivedChangeEvents.Count;

            // Item 41 sits in market cell 3, "Lamp Post", and must show locked before the event
            // resource arrives; the market is then dismissed.
            bool lockedBefore = MarketCell(3, "Lamp Post").transform.Find("_lockedView").gameObject.activeSelf;
            ShopViewController.Instance.Dismiss();
            // Collecting 10 of item 150 reaches both thresholds, 5 and 10, so both rewards are
            // granted.
            AppWorldEventManagerFactory.GetAppWorldEventManager().CollectWorldEventResource(150, 10);
            MarketCell(3, "Lamp Post").OnItemTapped();

            Assert.True(lockedBefore);
            // Assert.Single checks that item 41 appears in the unlocked list exactly once.
            Assert.Single(AppBoard.Instance.UserUnlockedItems, 41);
            // Tapping the now unlocked cell is expected to send one AddCellChangeEventMessage, for
            // item 41.
            Assert.Equal(41, SentAfter<AddCellChangeEventMessage>(received).Single().itemId);
        }

        [Fact]
        public void AnItemANewCityHallLevelUnlocksOpensTheMarketPointingAtItAndTheMarketListsEachOfThemAndTakesItsPrice()
        {
            NewCityHallLevel();
            // Cell 2 is the third unlocked item, "Broken Boardwalk", which the market must point
            // at with its highlight arrow.
            Cell<CityHallLevelUpItemView>(2).OnCellTapped();
            ShopView market = Shown<ShopView>();
            string[] pointedAt = Object.FindObjectsOfType<ShopItemView>().Where(cell => cell.transform.Find("_highlightArrow").gameObject.activeSelf)
                .Select(cell => cell.transform.Find("_nameText").GetComponent<FontController>().text).ToArray();
            string[] landmarks = Labels<ShopItemView>("_nameText");
            // Category 4 is expected to list the sawmills, shown after a frame.
            market.OnCategoryTapped(4);
            StandIn.RunFrames(1);
            string[] industry = Labels<ShopItemView>("_nameText");
            int coins = UserInfo.Instance.Cash;
            // Only active cells are searched, since Single would also match inactive ones named
            // "Big Sawmill".
            Object.FindObjectsOfType<ShopItemView>().Single(cell => cell.gameObject.activeInHierarchy && cell.transform.Find("_nameText").GetComponent<FontController>().text == "Big Sawmill").OnItemTapped();

            Assert.Equal(new[] { "Broken Boardwalk" }, pointedAt);
            Assert.Equal(new[] { "Trading Post", "Broken Boardwalk" }, landmarks);
            Assert.Equal(new[] { "Sawmill", "Big Sawmill" }, industry);
            Assert.Equal(coins - 200 - 400, UserInfo.Instance.Cash);
            Assert.Equal(new[] { "ShopSlider" }, Dialogs());
        }

        [Fact]
        public void TheServersNoticesShowInTurnAndTheGiftIsGrantedAndToldOnceWhateverClosesIt()
        {
            StartBoard();
            // The ticket amount and the event count are taken before the notices arrive, so only
            // the gift is measured.
            int received = GameServer.ReceivedChangeEvents.Count, tickets = (int)CurrencyManager.Instance.GetUserCurrency(1).Amount;
            // The notices are read from a JSON file in the server's data folder; the gift notice
            // must show first.
            ServerSends("DisplayNotices", DataReader.Read<ProtobufMessage>(Path.Combine(GameServer.DataFolder, "notices", "DisplayNotices.json")));
            AppDynamicSingleGiftNoticeView gift = Shown<AppDynamicSingleGiftNoticeView>();
            string[] shown = new[] { "_headerLabel", "_quantityLabel" }.Select(field => gift.transform.Find(field).GetComponent<FontController>().text).ToArray();
            string[] first = Dialogs();
            // Close is pressed before and after the action; the gift must still be granted once:
            // 10 tickets and a single gift event with id 7.
            gift.OnClosePressed();
            gift.OnActionPressed();
            StandIn.RunFrames(40);
            gift.OnClosePressed();

            Assert.Equal(new[] { "A gift for you", "x10" }, shown);
            Assert.Equal(new[] { "GiftNoticeDialog" }, first);
            // Once the gift notice is closed, the world event notice is shown next.
            Assert.Equal(new[] { "WorldEventNoticeDialog" }, Dialogs());
            Assert.Equal(tickets + 10, CurrencyManager.Instance.GetUserCurrency(1).Amount);
            Assert.Equal(7, GameServer.ReceivedChangeEvents.Skip(received).OfType<DynamicNoticeGiftChangeEventMessage>().Single().giftId);
        }

        [Fact]
        public void TheFirstPermitsTutorialPointsAtItAndEachStepIsDoneByATapOnWhatItPointsAtUntilTheLast()
        {
            MasteredBusinessRewardView crate = MasteredBakeryCrate();
            int received = GameServer.ReceivedChangeEvents.Count;
            // Opening the crate and collecting its prizes starts the permits tutorial after 40
            // frames.
            crate.OnCrateTapped();
            crate.OnCollectTapped();
            StandIn.RunFrames(40);
            string said = Labels<TutorialGuideSpeechBubbleView>("_dialogText").Single();
            // The arrow's parent must be the crate's permit image, i.e. the arrow is placed on it.
            Transform pointedAt = Shown<PointingArrowView>().transform.parent;
            Transform permit = crate.transform.Find("_permitImage");
            // Tapping the speech bubble must not move the tutorial on while it points at the
            // permit; only the permit tap does.
            Shown<TutorialGuideSpeechBubbleView>().OnTapped();
            bool stayedOnOtherTap = TutorialManager.Instance.IsUserInTutorial() && Labels<TutorialGuideSpeechBubbleView>("_dialogText").Single() == said;
            crate.OnPermitCollectTapped();
            StandIn.RunFrames(30);
            string[] saidNext = Labels<TutorialGuideSpeechBubbleView>("_dialogText");
            // The arrow must be gone once the permit is collected and the second text shows.
            bool arrowLeft = Object.FindObjectsOfType<PointingArrowView>().Any();
            // The last bubble tap ends the tutorial and sends one completion event for tutorial 1.
            Shown<TutorialGuideSpeechBubbleView>().OnTapped();
            StandIn.RunFrames(2);

            Assert.Equal("A permit! It lets you build a business of its kind.", said);
            Assert.Same(permit, pointedAt);
            Assert.True(stayedOnOtherTap);
            Assert.Equal(new[] { "Find the business it allows in the market." }, saidNext);
            Assert.False(arrowLeft);
            Assert.Empty(Object.FindObjectsOfType<TutorialGuideSpeechBubbleView>());
            Assert.False(TutorialManager.Instance.IsUserInTutorial());
            Assert.Equal(1, GameServer.ReceivedChangeEvents.Skip(received).OfType<TutorialCompletedChangeEventMessage>().Single().tutorialId);
        }

        [Fact]
        public void GemBuysTheUserCannotPayAreRefusedAndTheUpsellAsksForTheGemsTheyLack()
        {
            Cell boardwalk = ReadyBoardwalk();
            GemUpsell.GemsNeeded.Clear();
            // The component is added to the loaded prefab, so each NotEnoughGemsDialog created
            // from it after this records what it asks for.
            Resources.Load<GameObject>("NotEnoughGemsDialog").AddComponent<GemUpsell>();
            // Spends all gems but one, so each gem buy below is refused and the upsell asks for
            // the price minus 1.
            CurrencyManager.Instance.SpendCurrency(UserInfo.Instance.FavorAmount - 1, CurrencyType.Favor);
            int orderGems = AppTimedOrderSetManager.Instance.GetFavorSpeedupCostForOrder(1);
            boardwalk.GetComponent<TappableObject>().TapEnded();
            Cell<TimedOrderSetItemView>(1).OnBuyButtonPressed();
            // The bought order must stay unfulfilled, and the skipped task's progress must stay at
            // 0.
            bool bought = AppTimedOrderSetManager.Instance.GetCurrentOrders()[1].IsFulfilled;
            Shown<TimedOrderSetView>().OnClosePressed();
            Hud.OnQuestButtonPressed();
            Cell<QuestListItemView>(1).OnToggleValueChanged(true);
            Cell<QuestTaskItemView>(1).OnSkipButtonPressed();
            int skippedTo = QuestManager.Instance.LoadQuestById(2).Tasks[1].GetProgress();
            Shown<QuestView>().OnCloseButtonTapped();
            BoardStorageManager.Instance.StoreBoardItem(90);
            BoardStorageManager.Instance.StoreBoardItem(90);
            // Two of item 90 are stored and the three orders completed directly; all three calls
            // must succeed, putting the set on cooldown.
            Assert.True(new[] { 0, 1, 2 }.All(AppTimedOrderSetManager.Instance.CompleteOrder));
            StandIn.RunFrames(2);
            boardwalk.GetComponent<TappableObject>().TapEnded();
            // Refreshing is the third refused buy, so the recorded list is the order price, the
            // skip price 500 and the refresh price, each minus 1.
            Shown<TimedOrderSetView>().OnRefreshPressed();
            Shown<TimedOrderSetRefreshConfirmView>().OnConfirmRefreshPressed();

            Assert.False(bought);
            Assert.Equal(0, skippedTo);
            Assert.True(AppTimedOrderSetManager.Instance.IsOnCooldown());
            // None of the three refused buys spends the one remaining gem.
            Assert.Equal(1, UserInfo.Instance.FavorAmount);
            Assert.Equal(new[] { orderGems - 1, 500 - 1, AppTimedOrderSetManager.Instance.GetFavorSpeedupCostRefreshOrderset() - 1 }, GemUpsell.GemsNeeded);
        }

        [Fact]
        public void AStartedQuestsIntroWaitsForTheViewsShownAndItsDelayAndAQuestGoneMeanwhileShowsNothing()
        {
            StartBoard();
            Hud.OnQuestButtonPressed();
            // Quest 3 is started and then dropped by the next map; quest 4, the only new one left,
            // is started while the quest view is open.
            ServerStartsQuests(3);
            ServerStartsQuests();
            ServerStartsQuests(4);
            // No intro shows while the quest view stays open, even after 40 frames.
            StandIn.RunFrames(40);
            bool waited = Object.FindObjectsOfType<QuestIntroView>().Any(view => view.gameObject.activeInHierarchy);
            Shown<QuestView>().OnCloseButtonTapped();
            // Ten frames after the view closes the intro is still held back; after 30 more it
            // shows.
            StandIn.RunFrames(10);
            bool delayed = Object.FindObjectsOfType<QuestIntroView>().Any(view => view.gameObject.activeInHierarchy);
            StandIn.RunFrames(30);
            QuestIntroView intro = Shown<QuestIntroView>();
            string said = intro.transform.Find("_questDescriptionLabel").GetComponent<FontController>().text;
            // Closing the intro opens the quest dialog with that quest selected, named "Visitors".
            intro.OnClosePressed();
            string[] after = Dialogs();
            QuestView quest = Shown<QuestView>();
            string selected = quest.transform.Find("_questNameLabel").GetComponent<FontController>().text;
            quest.OnCloseButtonTapped();

            Assert.False(waited);
            Assert.False(delayed);
            Assert.Equal("Visitors are coming to town!", said);
            Assert.Equal("Visitors", selected);
            // Quest 3, gone before its turn, must leave no conversation behind.
            Assert.Empty(Object.FindObjectsOfType<QuestConversationView>());
            Assert.Equal(new[] { "QuestDialog" }, after);
        }

        [Fact]
        public void BuyingAnOrderOfAnExpiredSetTellsItHasExpiredAndConfirmingClosesTheBoardwalk()
        {
            Cell boardwalk = ReadyBoardwalk();
            boardwalk.GetComponent<TappableObject>().TapEnded();
            // The order cell is taken before the clock jump that lets the set expire while the
            // dialog is open.
            TimedOrderSetItemView order = Cell<TimedOrderSetItemView>(1);
            TimeUtils.SetNow(TimeUtils.Now + 86400);
            int gems = UserInfo.Instance.FavorAmount;
            // Buying an expired order shows a message over the boardwalk dialog and charges no
            // gems.
            order.OnBuyButtonPressed();
            string[] told = Dialogs();
            MessageView message = Shown<MessageView>();
            string[] texts = new[] { "_titleLabel", "_bodyLabel" }.Select(field => message.transform.Find(field).GetComponent<FontController>().text).ToArray();
            // Confirming the message closes it and the boardwalk dialog; two frames later no
            // dialog is left.
            message.OnConfirmPressed();
            StandIn.RunFrames(2);

            Assert.Equal(new[] { "BoardwalkDialog", "MessageDialog" }, told);
            Assert.Equal(new[] { "Orders expired", "These orders ran out of time. New ones are on their way." }, texts);
            Assert.Empty(Dialogs());
            Assert.Equal(gems, UserInfo.Instance.FavorAmount);
        }
    }
}
