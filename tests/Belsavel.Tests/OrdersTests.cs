/*
 * Drives the game frame by frame with StandIn.RunFrames and moves its clock with TimeUtils.SetNow.
 * It exercises the boardwalk's timed order set, world event progress, rewarded video ads, tracking
 * and loot drops. Helpers here and in StartTests set the scene: a boardwalk bought in the market,
 * one sent back in the server's board, or one already repaired and started. Each test records
 * GameServer.ReceivedChangeEvents.Count before acting and reads SentAfter that count, so only
 * change events sent by its own steps are checked. State lives in singletons such as UserInfo, the
 * order set manager and board storage, which the tests read after the steps.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.API;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.GameContext;
using Belsavel.Currency;
using Belsavel.CurrencyShop;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using Belsavel.Game.WorldEvent;
using Belsavel.InputHandling;
using Belsavel.JalneLio;
using Belsavel.Loot;
using Belsavel.Quests;
using Belsavel.RewardedVideoAds;
using Belsavel.Stubs;
using Belsavel.UI;
using Belsavel.WorldEvent.ChangeEvents;
using UnityEngine;
using Xunit;
using static Belsavel.Tests.StartTests;

namespace Belsavel.Tests
{
    public class OrdersTests
    {
        private static AppTimedOrderSetManager Manager
        {
            get { return AppTimedOrderSetManager.Instance; }
        }

        private static AppWorldEventManager WorldEvent
        {
            get { return (AppWorldEventManager)AppWorldEventManagerFactory.GetAppWorldEventManager(); }
        }

        /// <summary>
        /// Returns the fields of the latest tracked event of the category whose field holds the
        /// value. The category is compared first, so events of other categories are never indexed,
        /// and Last throws if nothing matches.
        /// </summary>
        private static Dictionary<string, string> Tracked(string category, string field, string value)
        {
            return JalneLioService.TrackedEvents.Last(e => e.Category == category && e.Fields[field] == value).Fields;
        }

        /// <summary>
        /// The broken boardwalk bought in the market, once the city hall has reached its level.
        /// </summary>
        private static Cell Boardwalk()
        {
            // Level 4 is set before the purchase; item 140 is the boardwalk that a later test
            // shows locked below that level.
            AppUserInfo.Instance.CityHallLevel = 4;
            return BoughtInMarket(6, 140);
        }

        /// <summary>
        /// The server's answer brings the user's board again, holding the broken boardwalk, as a
        /// board saved below the city hall level it needs may hold it.
        /// </summary>
        private static AppTimedOrderSetBehaviour SavedBoardwalk()
        {
            // No level is set first, so the board arrives while the city hall is below the
            // boardwalk's level. Cell 13, holding item 140 at (4, 2), is added to the stored board
            // model.
            var board = DataReader.Read<BoardMessage>(Path.Combine(GameServer.DataFolder, "models", "Board.json"));
            var boardwalk = new AppCellMessage();
            boardwalk.BaseCell.cellId = 13;
            boardwalk.BaseCell.itemId = 140;
            boardwalk.BaseCell.x = 4;
            boardwalk.BaseCell.z = 2;
            board.cells.Add(boardwalk);
            ServerSends("Board", board);
            // Three frames let the board be rebuilt from the response before cell 13 is looked up.
            StandIn.RunFrames(3);
            return CellRegistry.Instance.GetCellById(13).GetComponent<AppTimedOrderSetBehaviour>();
        }

        /// <summary>
        /// Records the states the boardwalk's animator enters from now on.
        /// </summary>
        private static void RecordStates(Cell boardwalk, List<string> entered)
        {
            foreach (AppTimedOrderSetStateMachineBehaviour state in boardwalk.GetComponent<Animator>().GetBehaviours<AppTimedOrderSetStateMachineBehaviour>())
            {
                // Strips the prefix and suffix from the behaviour's type name, so a type named
                // AppTimedOrderSetLoadingStateBehaviour is recorded as Loading.
                state.StateEntered += type => entered.Add(type.Name.Replace("AppTimedOrderSet", "").Replace("StateBehaviour", ""));
            }
        }

        private static void Tap(Cell boardwalk)
        {
            // Calls the tap handler directly instead of going through input, then runs a frame so
            // the view the tap opens is attached.
            boardwalk.GetComponent<TappableObject>().TapEnded();
            StandIn.RunFrames(1);
        }

        /// <summary>
        /// The boardwalk unlocked, repaired and built, its set started.
        /// </summary>
        private static Cell ReadyBoardwalk()
        {
            StartTests.StartGame();
            StandIn.RunFrames(3);
            Cell boardwalk = Boardwalk();
            StandIn.RunFrames(2);
            // Repairs directly, without the dialog; the repair must be accepted at city hall level
            // 4.
            Assert.True(boardwalk.GetComponent<AppTimedOrderSetBehaviour>().RepairItem());
            StandIn.RunFrames(1);
            // Moving the clock 601 seconds past the repair lets construction finish, and the four
            // frames after it let the set start.
            TimeUtils.SetNow(TimeUtils.Now + 601);
            StandIn.RunFrames(4);
            return boardwalk;
        }

        [Fact]
        public void TheBoardwalkBoughtInTheMarketIsRepairedAndItsSetIsDeliveredUntilItCoolsDown()
        {
            StartTests.StartGame();
            StandIn.RunFrames(3);
            var entered = new List<string>();
            Cell boardwalk = Boardwalk();
            RecordStates(boardwalk, entered);
            StandIn.RunFrames(2);
            Tap(boardwalk);
            // Pressing build in the repair view takes the dialog path to the same repair that
            // ReadyBoardwalk makes directly.
            Object.FindObjectsOfType<TimedOrderSetRepairView>().Single().BuildPressed();
            StandIn.RunFrames(1);
            TimeUtils.SetNow(TimeUtils.Now + 601);
            StandIn.RunFrames(4);
            RecordStates(boardwalk, entered);
            bool partial = boardwalk.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ReadyToDeliverPartial");
            // Snapshots taken before any delivery: the change event count for SentAfter, cash
            // (already 2500 less the 500 repair cost) and gems.
            int received = GameServer.ReceivedChangeEvents.Count, coins = UserInfo.Instance.Cash, gems = UserInfo.Instance.FavorAmount;
            Assert.Equal(2500 - 500, coins);
            int plankGems = Manager.GetFavorSpeedupCostForOrder(1);
            // Evaluated left to right: order 0 is delivered, order 1 is refused with items, then
            // bought with plankGems gems.
            bool[] delivered = { Manager.CompleteOrder(0), Manager.CompleteOrder(1), Manager.CompleteOrderWithFavor(1) };
            StandIn.RunFrames(2);
            // Taps the call-to-action object the boardwalk holds, not the cell itself, before the
            // last order is delivered.
            boardwalk.GetComponent<CTATappableBehaviour>().CTATransform.GetComponent<TappableObject>().TapEnded();
            Assert.True(Manager.CompleteOrder(2));
            StandIn.RunFrames(2);
            // The cooldown bar is read just before the gem speed-up and is expected at 0 to two
            // decimal places.
            float cooldownBar = Object.FindObjectsOfType<ProgressBarView>().Single().Value;
            int cooldownGems = Manager.GetFavorSpeedupCostRefreshOrderset();
            Assert.True(Manager.SpeedUpCooldownWithFavor());
            StandIn.RunFrames(2);
            var sent = SentAfter<IChangeEvent>(received);

            Assert.Equal(new[] { "Loading", "IsUnderConstruction", "ReadyToDeliver", "OnCooldown", "ReadyToDeliverPartial" }, entered);
            Assert.True(partial);
            Assert.Equal(new[] { true, false, true }, delivered);
            // The three delivered orders add 100, 120 and 150 coins to the snapshot, and gems drop
            // by exactly the two quoted costs.
            Assert.Equal(coins + 100 + 120 + 150, UserInfo.Instance.Cash);
            Assert.Equal(gems - plankGems - cooldownGems, UserInfo.Instance.FavorAmount);
            Assert.True(plankGems > 0 && cooldownGems > 0);
            Assert.Equal(30 + 5, CurrencyManager.Instance.GetUserCurrency(1).Amount);
            // Only indexes 0 and 2 send a plain complete event; order 1 goes out as the favor
            // event, and its refused attempt sends nothing.
            Assert.Equal(new[] { 0, 2 }, sent.OfType<TimedOrderCompleteOrderChangeEventMessage>().Select(e => e.index));
            Assert.Equal(plankGems, sent.OfType<TimedOrderCompleteOrderWithFavorChangeEventMessage>().Single().favorAmount);
            // The completed set drops loot 150 five times and 61 once; the 5 is the world event
            // progress checked below.
            Assert.Equal(new Dictionary<int, int> { { 150, 5 }, { 61, 1 } }, sent.OfType<TimedOrderCompleteOrdersetChangeEventMessage>().Single().lootDropIds.data);
            Assert.Single(sent.OfType<TimedOrderSpeedUpCooldownWithFavorChangeEventMessage>());
            // After the gem speed-up, exactly one new set is started.
            Assert.Single(sent.OfType<TimedOrderStartOrderSetChangeEventMessage>());
            Assert.Equal(5, WorldEvent.CurrentProgress);
            Assert.Equal(0f, cooldownBar, 2);
            // No progress bar remains once the cooldown is skipped, and only the boardwalk dialog
            // stays attached.
            Assert.Empty(Object.FindObjectsOfType<ProgressBarView>());
            Assert.Equal(new[] { "BoardwalkDialog" }, ViewManagerRegistry.MainViewManager.GetAttachedViews().Select(view => view.name));
        }

        [Fact]
        public void BuyingAndRepairingTheBoardwalkLogsNoMissingAnimatorParameter()
        {
            StartTests.StartGame();
            StandIn.RunFrames(3);
            var log = new StringWriter();
            TextWriter console = System.Console.Out;
            // Console output is captured while the boardwalk is bought and repaired, because the
            // checks below read the game's log lines from it.
            System.Console.SetOut(log);
            try
            {
                Cell boardwalk = Boardwalk();
                StandIn.RunFrames(2);
                Tap(boardwalk);
                Object.FindObjectsOfType<TimedOrderSetRepairView>().Single().BuildPressed();
                StandIn.RunFrames(3);
            }
            finally
            {
                // Restored in finally, so a failing step does not leave later tests writing into
                // this capture.
                System.Console.SetOut(console);
            }

            // The capture must hold the change event's log line, so an empty log cannot pass the
            // next check by accident.
            Assert.Contains("UpgradeCellChangeEventMessage", log.ToString());
            Assert.DoesNotContain("does not exist", log.ToString());
        }

        [Fact]
        public void ALockedOrUnpaidRepairAndAnExpiredSetAreRefusedAndTheExpiredSetIsReplaced()
        {
            StartTests.StartGame();
            StandIn.RunFrames(3);
            AppTimedOrderSetBehaviour boardwalk = SavedBoardwalk();
            Tap(boardwalk.GetComponent<Cell>());
            // Tapping the boardwalk below its level opens the locked view, whose label names level
            // 4.
            string locked = Object.FindObjectsOfType<TimedOrderSetLockedView>().Single().transform.Find("_unlockLabel").GetComponent<FontController>().text;
            bool repairedLocked = boardwalk.RepairItem();
            AppUserInfo.Instance.CityHallLevel = 4;
            // One coin short of the 500 repair cost, so the repair is refused even with the level
            // met, and cash and item 140 stay as they were.
            UserInfo.Instance.Cash = 499;
            bool repairedUnpaid = boardwalk.RepairItem();
            Assert.Equal("Unlocks at city hall level 4", locked);
            Assert.Equal(new[] { false, false }, new[] { repairedLocked, repairedUnpaid });
            Assert.Equal(499, UserInfo.Instance.Cash);
            Assert.Equal(140, boardwalk.GetComponent<Cell>().ItemId);

            // ReadyBoardwalk calls StartGame again and builds a repaired, started boardwalk for
            // the expiry part.
            ReadyBoardwalk();
            int received = GameServer.ReceivedChangeEvents.Count, coins = UserInfo.Instance.Cash;
            // One day later, 86400 seconds, the set has expired, so the delivery is refused and
            // pays nothing.
            TimeUtils.SetNow(TimeUtils.Now + 86400);
            bool expired = Manager.IsExpired();
            bool delivered = Manager.CompleteOrder(0);
            StandIn.RunFrames(3);

            Assert.True(expired);
            Assert.False(delivered);
            Assert.Equal(coins, UserInfo.Instance.Cash);
            Assert.Equal(2, BoardStorageManager.Instance.GetNumberInStorage(40));
            Assert.Single(SentAfter<TimedOrderExpireOrderSetChangeEventMessage>(received));
            Assert.Empty(SentAfter<TimedOrderCompleteOrderChangeEventMessage>(received));
            // After three frames the expired set has been replaced: one expire event, no complete
            // events, and a new set with more than 86000 seconds left.
            Assert.True(Manager.IsStarted && !Manager.IsExpired() && Manager.TimeLeft > 86000);
        }

        [Fact]
        public void GemBuysTheUserCannotPayAreRefusedDeliveriesCountForQuestsAndTheSetsItemsAreBadgedWhileItRuns()
        {
            // Quest 50 arrives after the boardwalk is ready, with one task for completed orders
            // and one for completed sets, both with target 5.
            ReadyBoardwalk();
            var quests = new QuestDictionaryMessage();
            quests.data[50] = new QuestMessage { id = 50, tasks = new List<QuestTaskMessage> {
                new QuestTaskMessage { taskIndex = 0, type = (int)QuestTaskType.QuestTaskCompleteTimedOrder, target = 5 },
                new QuestTaskMessage { taskIndex = 1, type = (int)QuestTaskType.QuestTaskCompleteTimedOrderset, target = 5 } } };
            var progress = new SharedQuestProgressMapMessage();
            progress.data[50] = new QuestProgressMessage { questId = 50 };
            // modelKeys and modelValues pair by position, each value a serialized message, as the
            // game context reads a server response.
            GameContextController.Instance.ApplyResponse(new ResponseMessage { modelKeys = new[] { "Quests", "QuestProgress" }, modelValues = new[] { quests.Serialize(), progress.Serialize() } });
            int received = GameServer.ReceivedChangeEvents.Count;
            // Item 90 is badged for the timed order while the set runs; the later check shows the
            // badge gone once the set is on cooldown.
            bool badgedWhileRunning = RequiredItemsTrackerManager.IsRequiredForKey(90, RequiredItemsTrackerManager.TimedOrderKey);
            // With no gems, buying an order, speeding up the cooldown and buying world event
            // resources are all refused and send nothing; the speed-up is also tried before any
            // cooldown exists.
            UserInfo.Instance.FavorAmount = 0;
            bool boughtOrder = Manager.CompleteOrderWithFavor(1);
            bool spedUpBeforeCooldown = Manager.SpeedUpCooldownWithFavor();
            // Two of item 90 in storage let all three orders be delivered with items.
            BoardStorageManager.Instance.StoreItem(90, 2);
            bool[] delivered = { Manager.CompleteOrder(0), Manager.CompleteOrder(1), Manager.CompleteOrder(2) };
            bool spedUpWithoutGems = Manager.SpeedUpCooldownWithFavor();
            bool boughtEventResource = WorldEvent.BuyResources();

            Assert.True(badgedWhileRunning);
            // Three orders and one set move quest 50's tasks to 3 and 1.
            Assert.Equal(new[] { 3, 1 }, ((Quest)QuestManager.Instance.LoadQuestById(50)).Tasks.Select(task => task.GetProgress()));
            Assert.Equal(new[] { false, false, false, false }, new[] { boughtOrder, spedUpBeforeCooldown, spedUpWithoutGems, boughtEventResource });
            Assert.Equal(new[] { true, true, true }, delivered);
            Assert.True(Manager.IsOnCooldown());
            Assert.False(RequiredItemsTrackerManager.IsRequiredForKey(90, RequiredItemsTrackerManager.TimedOrderKey));
            // Progress 5 comes from the completed set's loot; no resources were bought.
            Assert.Equal(5, WorldEvent.CurrentProgress);
            Assert.Equal(0, UserInfo.Instance.FavorAmount);
            var sent = SentAfter<IChangeEvent>(received);
            Assert.Empty(sent.OfType<TimedOrderCompleteOrderWithFavorChangeEventMessage>());
            Assert.Empty(sent.OfType<TimedOrderSpeedUpCooldownWithFavorChangeEventMessage>());
            Assert.Empty(sent.OfType<BuyWorldEventResourceChangeEventMessage>());
        }

        [Fact]
        public void WorldEventProgressBuysAndRewardsFollowItsThresholdsAndTheBadgesEndWithIt()
        {
            StartTests.StartGame();
            StandIn.RunFrames(1);
            // The world event is visible in the HUD at the start; by the end it is hidden and no
            // longer active.
            HUDStack.WorldEventState shownAtStart = HUDStack.Instance.GetCurrentState<HUDStack.WorldEventState>();
            int rewardsShown = 0;
            // Counts prizes announced through OnRewardReceived; the handler is removed again
            // before the checks.
            System.Action rewardShown = () => rewardsShown++;
            WorldEvent.OnRewardReceived += rewardShown;
            int received = GameServer.ReceivedChangeEvents.Count, coins = UserInfo.Instance.Cash, paving = BoardStorageManager.Instance.GetNumberInStorage(61);
            // Progress trace: collecting 4, buying a 5-resource bundle for 10 gems and 1 more for
            // 2 gems reaches 10, the first threshold, which pays 300 coins. Collecting 15 more
            // reaches 25. Gems fall from 40 by the 12 spent.
            bool collected = WorldEvent.CollectWorldEventResource(150, 4);
            // Item 30 on the order board counts as needed for event loot while the event runs, and
            // no longer once it has ended.
            bool badged = WorldEvent.IsRequiredForWorldEventLoot("OrderBoard", 30);
            int bundleGems = WorldEvent.ExtraResourceFavorCost;
            Assert.True(WorldEvent.BuyResources());
            // The next threshold's cost is read after the bundle, when progress is one short of
            // 10.
            int thresholdGems = WorldEvent.FavorCostToBuyNextThreshold;
            Assert.True(WorldEvent.BuyNextThreshold());
            int afterFirstTier = UserInfo.Instance.Cash;
            Assert.True(WorldEvent.CollectWorldEventResource(150, 15));
            var sent = SentAfter<IChangeEvent>(received);
            WorldEvent.OnRewardReceived -= rewardShown;
            bool badgedAtTheEnd = WorldEvent.IsRequiredForWorldEventLoot("OrderBoard", 30);

            Assert.Same(HUDStack.WorldEventState.Visible, shownAtStart);
            Assert.Same(HUDStack.WorldEventState.Hidden, HUDStack.Instance.GetCurrentState<HUDStack.WorldEventState>());
            Assert.False(WorldEvent.IsVisible);
            Assert.True(collected && badged);
            Assert.Equal(new[] { 10, 2 }, new[] { bundleGems, thresholdGems });
            Assert.Equal(40 - 12, UserInfo.Instance.FavorAmount);
            Assert.Equal(coins + 300, afterFirstTier);
            Assert.Equal(paving + 2, BoardStorageManager.Instance.GetNumberInStorage(61));
            Assert.Equal(25, WorldEvent.CurrentProgress);
            Assert.Equal(new[] { 5, 1 }, sent.OfType<BuyWorldEventResourceChangeEventMessage>().Select(e => e.count));
            Assert.Equal(new[] { 10, 25 }, sent.OfType<ReceiveWorldEventPrizeChangeEventMessage>().Select(e => e.threshold));
            Assert.False(badgedAtTheEnd);
            Assert.False(WorldEvent.IsWorldEventActive(1));
            Assert.Equal(2, rewardsShown);
        }

        [Fact]
        public void ARewardedVideoIsOfferedOnlyForAPlacementWithARewardAndTheAdStandInShowsNoneSoNothingIsGranted()
        {
            StartTests.StartGame();
            var config = RewardedVideoAdsConfigFactory.GetRewardedVideoAdsConfig();
            int received = GameServer.ReceivedChangeEvents.Count, gems = UserInfo.Instance.FavorAmount;
            bool? watched = null;

            // Only the currency shop placement is available; the timed order cooldown placement is
            // not.
            bool[] available = { config.IsPlacementAvailable(RewardedVideoAdsPlacement.CurrencyShop), config.IsPlacementAvailable(RewardedVideoAdsPlacement.TimedOrderSetCooldown) };
            var next = config.NextReward(RewardedVideoAdsPlacement.CurrencyShop);
            // No video can be shown here, so it is not offered, the callback gets false, no gems
            // are granted and no grant event is sent.
            bool offered = RewardedVideoAdsManager.CanShowVideo(RewardedVideoAdsPlacement.CurrencyShop);
            RewardedVideoAdsManager.ShowVideo(RewardedVideoAdsPlacement.CurrencyShop, new AppRewardedVideoAdsRewards(), result => watched = result);

            Assert.Equal(new[] { true, false }, available);
            Assert.Equal("Gem:1", next.rewardType + ":" + next.quantity);
            Assert.False(offered);
            Assert.False(watched);
            Assert.Equal(gems, UserInfo.Instance.FavorAmount);
            Assert.Empty(SentAfter<GrantRewardedVideoAdsRewardChangeEventMessage>(received));
            // The NotWatched result is still tracked, with the placement name as its channel.
            Assert.Equal("CurrencyShop", Tracked(JalneLioRewardedVideoAdsTracker.kCatRewardedVideoAds, "Action", "NotWatched")["ChannelName"]);
        }

        [Fact]
        public void VideoRewardsFollowTheirSequenceRestartAfterItsCooldownAndAreHeldBackByTheViewLimits()
        {
            StartTests.StartGame();
            var config = RewardedVideoAdsConfigFactory.GetRewardedVideoAdsConfig();
            var views = RewardedVideoAdsUserViewsFactory.GetRewardedVideoAdsUserViews();
            var rewards = new AppRewardedVideoAdsRewards();
            int received = GameServer.ReceivedChangeEvents.Count, gems = UserInfo.Instance.FavorAmount, paving = BoardStorageManager.Instance.GetNumberInStorage(61);
            var given = new List<int>();
            // Granting directly, without showing a video, advances the sequence through indexes 0,
            // 1 and 2, where it stays. Each grant sends an event carrying its index.
            for (int i = 0; i < 4; i++)
            {
                given.Add(config.NextReward(RewardedVideoAdsPlacement.CurrencyShop).sequenceIndex);
                config.GrantRewardsForPlacement(RewardedVideoAdsPlacement.CurrencyShop, rewards);
            }
            // 3601 seconds later, the next reward starts again at index 0.
            TimeUtils.SetNow(TimeUtils.Now + 3601);
            int afterCooldown = config.NextReward(RewardedVideoAdsPlacement.CurrencyShop).sequenceIndex;
            long now = TimeUtils.Now;
            // View timestamps are seconds cast to int. With views at now - 700 and now - 100 there
            // is no wait; a third at now - 50 makes the wait 500 seconds.
            views.AddSeenVideoTimestamp((int)now - 700);
            views.AddSeenVideoTimestamp((int)now - 100);
            int waitAfterOneInWindow = views.SecondsUntilNextVideo();
            views.AddSeenVideoTimestamp((int)now - 50);
            bool? watched = null;
            RewardedVideoAdsManager.ShowVideo(RewardedVideoAdsPlacement.CurrencyShop, rewards, result => watched = result);

            Assert.Equal(new[] { 0, 1, 2, 2 }, given);
            Assert.Equal(0, afterCooldown);
            // The four grants add 1 and 2 gems and 2 of item 61 in total.
            Assert.Equal(gems + 1 + 2, UserInfo.Instance.FavorAmount);
            Assert.Equal(paving + 2, BoardStorageManager.Instance.GetNumberInStorage(61));
            Assert.Equal(new[] { 0, 1, 2, 2 }, SentAfter<GrantRewardedVideoAdsRewardChangeEventMessage>(received).Select(e => e.sequenceIndex));
            Assert.Equal(0, waitAfterOneInWindow);
            Assert.Equal(500, views.SecondsUntilNextVideo());
            Assert.False(watched);
        }

        [Fact]
        public void CoinFlowCoreLoopAndPurchaseFunnelEventsReachTheTrackerWithTheirFields()
        {
            StartTests.StartGame();
            StandIn.RunFrames(3);
            // Level 4 lets item 110 be placed. CreateCell must hand the cell to the callback
            // before it returns, as the next line relies on.
            AppUserInfo.Instance.CityHallLevel = 4;
            Cell sawmill = null;
            BoardCellFactory.Instance.CreateCell(110, created => sawmill = created);
            Assert.True(sawmill.AddItem());
            StandIn.RunFrames(2);

            // The upgrade is expected to be tracked as a coin outflow of 400 for item 110.
            Assert.True(sawmill.GetComponent<IndustryCellBehaviour>().UpgradeBuilding());
            // With no gems, buying the statue in the market leads to a gem upsell, whose purchase
            // the store refuses with kUnpaidError.
            UserInfo.Instance.FavorAmount = 0;
            Object.FindObjectOfType<HUDView>().ShopButtonContainer.OnShopButtonPressed();
            StandIn.RunFrames(1);
            Object.FindObjectsOfType<ShopItemView>().Single(cell => cell.transform.Find("_nameText").GetComponent<FontController>().text == "Statue").OnItemTapped();
            StandIn.RunFrames(1);
            Object.FindObjectOfType<CurrencyShopItemView>().OnBuyButtonPressed();
            // Opening the market is tracked as a core loop event with group Market.
            ShopViewController.Instance.Dismiss();

            var coinFlow = Tracked(CoinFlowTracker.CAT_COIN_FLOWS, "Action", CoinFlowTrackUtils.kActionUpgradeItem);
            Assert.Equal(new[] { "CoinOutflow", "110", "400" }, new[] { coinFlow["Channel"], coinFlow["ItemId"], coinFlow["Coins"] });
            Assert.Equal("Market", Tracked(CoreLoopTracker.CAT_CORE_LOOP, "Action", "Open")["Group1"]);
            var funnel = Tracked(JalneLioIAPTracker.CAT_IAP, "Action", IAPTrackUtils.kActionResponseReceived);
            Assert.Equal(new[] { "GemUpsellIAP", "Failed", "com.belsavel.gems.large", StoreProductManager.kUnpaidError },
                new[] { funnel["Channel"], funnel["Status"], funnel["PackageName"], funnel["ErrorInfo"] });
        }

        [Fact]
        public void AChangeEventRegisteredWithALootWrapperGrantsItsLootOnceWhereItDrops()
        {
            StartTests.StartGame();
            var changeEvent = new TimedOrderCompleteOrdersetChangeEventMessage();
            var loot = new Dictionary<int, int> { { 61, 2 }, { 150, 3 }, { 200, 50 } };
            changeEvent.Initialize(loot, "set-1");
            // The event is added to the change event controller before it is wrapped; the wrapper
            // supplies its drop position and loot hash prefix.
            ChangeEventController.Instance.AddChangeEvent(changeEvent);
            var drop = ChangeEventFactory.CreateWrapper<ILootDropChangeEvent>(changeEvent);
            int paving = BoardStorageManager.Instance.GetNumberInStorage(61), coins = UserInfo.Instance.Cash;

            // The first drop grants the loot; a second drop for the same event grants nothing, and
            // a start event carrying the same loot is refused.
            bool[] dropped = { LootDropManager.Instance.DropLoot(changeEvent, loot), LootDropManager.Instance.DropLoot(changeEvent, loot),
                LootDropManager.Instance.DropLoot(new TimedOrderStartOrderSetChangeEventMessage(), loot) };

            Assert.Equal(new[] { true, false, false }, dropped);
            Assert.Equal(new Vector3(3, 0, 7), drop.DropPosition());
            Assert.Equal("1" + changeEvent.ChangeEventMessage.time + "set-1", drop.LootHashPrefix());
            // Granted once: 2 of item 61, 50 coins for loot 200, and world event progress 3 for
            // loot 150.
            Assert.Equal(paving + 2, BoardStorageManager.Instance.GetNumberInStorage(61));
            Assert.Equal(coins + 50, UserInfo.Instance.Cash);
            Assert.Equal(3, WorldEvent.CurrentProgress);
        }
    }
}
