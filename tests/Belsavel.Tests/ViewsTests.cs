/*
 * Tests of the game's views, run on a started board. Each test opens a view through a HUD button,
 * a tap on a board object, a market cell or a Present call, then presses its handlers. It reads
 * labels by the prefab child's name, the dialogs attached to the main view manager, the models,
 * and the change events the server received. Many expected numbers come from the loaded data: 2500
 * coins, 40 gems, city hall level 3, a storage at cell 11 and permits of item 130. A test counts
 * the received events before acting, and SentAfter then returns only those that test caused.
 */
using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Currency;
using Belsavel.Expansion;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using Belsavel.GameModes;
using Belsavel.InputHandling;
using Belsavel.Items;
using Belsavel.JalneLio;
using Belsavel.Rewards;
using Belsavel.Stubs;
using Belsavel.UI;
using UnityEngine;
using Xunit;
using static Belsavel.Tests.StartTests;

namespace Belsavel.Tests
{
    public class ViewsTests
    {
        private static HUDView Hud
        {
            // Looked up on every use, so it always finds the HUD of the scene that the current
            // test started.
            get { return Object.FindObjectOfType<HUDView>(); }
        }

        /// <summary>
        /// The text of the label a view holds in the serialized field (the prefab's child of that name).
        /// </summary>
        private static string Label(Component view, string field)
        {
            // The label is found by the child's name, so a missing child makes Find return null
            // and the call throws.
            return view.transform.Find(field).GetComponent<FontController>().text;
        }

        private static GameObject Child(Component view, string field)
        {
            return view.transform.Find(field).gameObject;
        }

        /// <summary>
        /// The dialogs showing on the main canvas, by prefab name.
        /// </summary>
        private static string[] Dialogs()
        {
            // Names come in the main view manager's order, so an assertion also checks which
            // dialog opened first.
            return ViewManagerRegistry.MainViewManager.GetAttachedViews().Select(view => view.name).ToArray();
        }

        /// <summary>
        /// The one view of type T showing, once the views closed before have gone.
        /// </summary>
        private static T Shown<T>() where T : Component
        {
            StandIn.RunFrames(1);
            // Single throws if no active view of type T exists or if two are active.
            return Object.FindObjectsOfType<T>().Single(view => view.gameObject.activeInHierarchy);
        }

        /// <summary>
        /// The HUDStack state the HUD's animator plays, some frames after the last change.
        /// </summary>
        private static string HudState()
        {
            // Five frames give the HUD's animator time to reach its new state. The state name is
            // matched against every HUDStack.State value, and null is returned if none matches.
            StandIn.RunFrames(5);
            AnimatorStateInfo state = Hud.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
            return HUDStack.State.AllStates.Select(s => s.ToString()).FirstOrDefault(state.IsName);
        }

        [Fact]
        public void TheHudShowsTheModelsFollowsTheirChangesSwitchesLayoutWithTheScreensAndItsButtonsOpenThem()
        {
            StartBoard();

            // The displayed coins can differ from Cash, for example while coins are still flying
            // to the HUD. The coin label is expected to show Cash plus that offset in "n0" format,
            // so 2500 with 100 held back shows as 2,600.
            int coinsHeldBack = DisplayValueManager.GetDisplayValue<int>(DisplayValueManager.kCashKey) - UserInfo.Instance.Cash;
            string[] shownAtStart = { Label(Hud, "_coinLabel"), Label(Hud, "_gemLabel"), Label(Hud, "_cityHallLevelText"), Label(Hud, "_populationLabel"), Label(Hud, "_masteryLabel"), Label(Hud, "_goodsStorageLabel") };
            UserInfo.Instance.Cash = 1234;
            UserInfo.Instance.FavorAmount = 7;
            AppUserInfo.Instance.CityHallLevel = 4;
            // Storing two of item 52 moves the goods storage label from 0/50 to 2/50. The city
            // hall level changes the population and mastery labels to "30 / 60" and "3 / 6".
            BoardStorageManager.Instance.StoreItem(52, 2);
            Hud.ShopButtonContainer.OnShopButtonPressed();
            StandIn.RunFrames(1);
            Object.FindObjectOfType<ShopView>().OnCategoryTapped(1);
            string inMarket = HudState();
            // Taken while the market is open, the stack lists Market above Idle. After Dismiss,
            // the animator is back in Idle.
            var states = HUDStack.Instance.GetStateList<HUDStack.State>();
            ShopViewController.Instance.Dismiss();
            string afterMarket = HudState();
            Hud.OnCoinButtonPressed();
            // Each button opens its own dialog, and both stay attached in the order they were
            // pressed.
            Hud.OnCityHallButtonPressed();

            Assert.Equal(new[] { (2500 + coinsHeldBack).ToString("n0"), "40", "3", "30 / 20", "3 / 3", "0/50" }, shownAtStart);
            Assert.Equal(new[] { (1234 + coinsHeldBack).ToString("n0"), "7", "4", "30 / 60", "3 / 6", "2/50" }, new[] { Label(Hud, "_coinLabel"), Label(Hud, "_gemLabel"), Label(Hud, "_cityHallLevelText"), Label(Hud, "_populationLabel"), Label(Hud, "_masteryLabel"), Label(Hud, "_goodsStorageLabel") });
            Assert.Equal("Market", inMarket);
            Assert.Equal(new[] { HUDStack.State.Market, HUDStack.State.Idle }, states);
            Assert.Equal("Idle", afterMarket);
            Assert.Equal(new[] { "CurrencyShopDialog", "CityHallDialog" }, Dialogs());
        }
    
        private static ShopView OpenMarket(int category)
        {
            Hud.ShopButtonContainer.OnShopButtonPressed();
            // ShopView is looked up in the same frame as the press, with no frame run between
            // them.
            ShopView shop = Object.FindObjectOfType<ShopView>();
            shop.OnCategoryTapped(category);
            return shop;
        }

        private static void TapItem(int itemId)
        {
            // One frame lets the cells of the category just tapped be created. The cell is then
            // matched by the item's display name.
            StandIn.RunFrames(1);
            Object.FindObjectsOfType<ShopItemView>().Single(cell => Label(cell, "_nameText") == ItemFactory.LoadById<IItem>(itemId).Name).OnItemTapped();
        }

        [Fact]
        public void APickedBuildingIsBoughtAndPlacedAndOneBlockedByPermitsCurrenciesOrItsPriceOpensTheirScreensInstead()
        {
            StartBoard();
            int received = GameServer.ReceivedChangeEvents.Count;

            // Opening category 0 turns on BoardDesignMode. Item 20 is bought, and item 120 with
            // only 10 gems opens NotEnoughGemsDialog.
            OpenMarket(0);
            bool designing = GameMode.IsActive(typeof(BoardDesignMode));
            TapItem(20);
            UserInfo.Instance.FavorAmount = 10;
            TapItem(120);
            OpenMarket(2);
            // The first item 30 takes the permit held at start. The second finds none and opens
            // PermitNeededDialog, so only one 30 is sent.
            TapItem(30);
            TapItem(30);
            OpenMarket(3);
            TapItem(121);
            // With 50 coins, item 20 opens NotEnoughCoinsDialog and Cash stays at 50. Every dialog
            // stacks above the market's ShopSlider.
            UserInfo.Instance.Cash = 50;
            OpenMarket(1);
            TapItem(20);

            Assert.True(designing);
            Assert.Equal(new[] { 20, 30 }, SentAfter<AddCellChangeEventMessage>(received).Select(e => e.itemId));
            Assert.Equal(new[] { "ShopSlider", "NotEnoughGemsDialog", "PermitNeededDialog", "CurrencyNeededDialog", "NotEnoughCoinsDialog" }, Dialogs());
            Assert.Equal(50, UserInfo.Instance.Cash);
            Assert.Equal("5", Label(Shown<CurrencyNeededView>(), "_amountLabel"));
        }
    
        [Fact]
        public void TheCurrencyShopListsCoinAndGemPackagesSellsCoinsForGemsAndGrantsNothingForAnUnpaidGemPackWhichItTracks()
        {
            StartTests.StartGame();
            int received = GameServer.ReceivedChangeEvents.Count, tracked = JalneLioService.TrackedEvents.Count;

            Hud.OnGemButtonPressed();
            // Sorted by sibling index so that cells[0] is the first package shown, Bag of Coins,
            // and cells[3] is Chest of Gems.
            var cells = Object.FindObjectsOfType<CurrencyShopItemView>().OrderBy(cell => cell.transform.GetSiblingIndex()).ToList();
            string[] names = cells.Select(cell => Label(cell, "_nameText")).ToArray();
            // Bag of Coins is paid with gems, from 40 to 35, and adds 100 coins, from 2500 to
            // 2600. It sends one BuyAllItems event for item 201.
            cells[0].OnBuyButtonPressed();
            // The gem package is not paid, so it grants nothing and opens
            // CurrencyShopConfirmationDialog. Its tracking ends in ResponseReceived with status
            // Failed.
            cells[3].OnBuyButtonPressed();

            Assert.Equal(new[] { "Bag of Coins", "Chest of Coins", "Pile of Gems", "Chest of Gems" }, names);
            Assert.Equal(new[] { 2600, 35 }, new[] { UserInfo.Instance.Cash, UserInfo.Instance.FavorAmount });
            Assert.Equal(new[] { "CurrencyShopDialog", "CurrencyShopConfirmationDialog" }, Dialogs());
            Assert.Equal(new[] { 201 }, SentAfter<BuyAllItemsChangeEventMessage>(received).Single().itemIds);
            // The five fields are joined by spaces, so an empty field leaves the double spaces
            // seen in the expected strings.
            Assert.Equal(new[] { "Viewed Success True com.belsavel.gems.small,com.belsavel.gems.large ", "BuyClicked Success False  com.belsavel.gems.large", "ResponseReceived Failed False  com.belsavel.gems.large" },
                JalneLioService.TrackedEvents.Skip(tracked).Where(e => e.Fields["Channel"] == IAPTrackUtils.kChannelCurrencyShop)
                    .Select(e => string.Join(" ", e.Fields["Action"], e.Fields["Status"], e.Fields["IsFunnelStart"], e.Fields["PackagesSurfaced"], e.Fields["PackageName"])));
        }

        /// <summary>
        /// The names of the package cells shown, in order.
        /// </summary>
        private static IEnumerable<string> PackagesShown()
        {
            // Sorted by sibling index so that the names come in the order the view lays the cells
            // out.
            return Object.FindObjectsOfType<CurrencyShopItemView>().OrderBy(cell => cell.transform.GetSiblingIndex()).Select(cell => Label(cell, "_nameText"));
        }

        [Fact]
        public void TheUpsellsShowTheAmountNeededAndTheirPackagesWhoseBuyButtonsBuyThem()
        {
            StartBoard();
            int received = GameServer.ReceivedChangeEvents.Count;
            UserInfo.Instance.FavorAmount = 10;

            OpenMarket(0);
            // With 10 gems, item 120 opens the gem upsell, which asks for 20 more gems and lists
            // only the two gem packages.
            TapItem(120);
            CurrencyUpsellView gems = Shown<CurrencyUpsellView>();
            string[] gemsShown = new[] { Label(gems, "_amountNeededLabel") }.Concat(PackagesShown()).ToArray();
            // The gem package is not paid, so the upsell stays. Its dialog is NotEnoughGemsDialog,
            // above the market.
            Object.FindObjectOfType<CurrencyShopItemView>().OnBuyButtonPressed();
            string[] afterUnpaid = Dialogs();
            gems.OnCloseTapped();
            UserInfo.Instance.Cash = 50;
            // With 50 coins, item 20 opens the coin upsell, which asks for 50 more coins and lists
            // the two coin packages.
            TapItem(20);
            CurrencyUpsellView coins = Shown<CurrencyUpsellView>();
            string[] coinsShown = new[] { Label(coins, "_amountNeededLabel") }.Concat(PackagesShown()).ToArray();
            // Buying Bag of Coins takes 5 gems and adds 100 coins. The waiting purchase then
            // completes: 50 + 100 - 100 leaves 50 coins, item 20 is sent, and the upsell closes.
            Object.FindObjectsOfType<CurrencyShopItemView>().Single(cell => Label(cell, "_nameText") == "Bag of Coins").OnBuyButtonPressed();

            Assert.Equal(new[] { "20", "Pile of Gems", "Chest of Gems" }, gemsShown);
            Assert.Equal(new[] { "ShopSlider", "NotEnoughGemsDialog" }, afterUnpaid);
            Assert.Equal(new[] { "50", "Bag of Coins", "Chest of Coins" }, coinsShown);
            Assert.Equal(new[] { 50 + 100 - 100, 10 - 5 }, new[] { UserInfo.Instance.Cash, UserInfo.Instance.FavorAmount });
            Assert.Equal(new[] { 20 }, SentAfter<AddCellChangeEventMessage>(received).Select(e => e.itemId));
            Assert.Equal(new[] { "ShopSlider" }, Dialogs());
        }

        [Fact]
        public void StorageOpensFromTheHudBuysItsMissingPartsWithGemsUpgradesAndDiscardsGoods()
        {
            StartBoard();
            Cell storage = CellRegistry.Instance.GetCellById(11);
            // Four of item 90 join the goods already stored, so the title reads 7/50 before
            // discarding.
            BoardStorageManager.Instance.StoreItem(90, 4);
            int received = GameServer.ReceivedChangeEvents.Count;

            Hud.OnCraftingStorageButtonPressed();
            StorageView view = Shown<StorageView>();
            string before = Label(view, "_storageTitleText");
            for (int i = 0; i < 3; i++)
            {
                // Each discard of Planks runs a frame so that the list is rebuilt before the next
                // lookup, taking the title from 7/50 to 4/50.
                Object.FindObjectsOfType<StorageItemView>().Single(cell => Label(cell, "_nameText") == "Planks").OnDiscardTapped();
                StandIn.RunFrames(1);
            }
            string[] afterDiscarding = { Label(view, "_storageTitleText"), Label(view, "_buyAllText"), Label(view, "_upgradeAmountText") };
            // Buy-all pays 2 gems for the missing parts, and the upgrade takes 300 coins. The
            // storage cell becomes item 53 with a capacity of 80.
            view.OnBuyAllTapped();
            var sent = SentAfter<IChangeEvent>(received);

            Assert.Equal("7/50", before);
            Assert.Equal(new[] { "4/50", "2", "80" }, afterDiscarding);
            Assert.Equal(53, storage.ItemId);
            Assert.Equal("3/80", Label(view, "_storageTitleText"));
            Assert.Equal(new[] { 2500 - 300, 40 - 2 }, new[] { UserInfo.Instance.Cash, UserInfo.Instance.FavorAmount });
            Assert.Equal(3, sent.OfType<DiscardStoredItemChangeEventMessage>().Count());
            Assert.Equal(new[] { 90 }, sent.OfType<BuyAllItemsChangeEventMessage>().Single().itemIds);
            Assert.Equal(53, sent.OfType<UpgradeCellChangeEventMessage>().Single().newItemId);
            view.OnCloseTapped();
        }
    
        [Fact]
        public void AnUpgradeShortOfPartsOpensNeedPartsWhichBuysThemForGemsThenUpgrades()
        {
            StartBoard();
            // Built pays for the sawmill. The storage holds one of the two parts of item 90 that
            // the upgrade needs.
            Cell sawmill = Built(111);
            BoardStorageManager.Instance.StoreItem(90, 1);
            int received = GameServer.ReceivedChangeEvents.Count;

            sawmill.GetComponent<TappableObject>().TapEnded();
            Shown<UpgradeBuildingView>().OnUpgradeTapped();
            NeedPartsView view = Shown<NeedPartsView>();
            var shown = new[] { Label(view, "_buyAllButtonText"), Label(view, "_buyAllCostText") }.Concat(Object.FindObjectsOfType<PartsNeededItemView>().Select(cell => Label(cell, "_quantityText"))).ToArray();
            view.OnBuyAllTapped();
            var sent = SentAfter<IChangeEvent>(received);

            // "1,900/300" is the coins held (2500 - 600 paid for the sawmill) against the
            // upgrade's price of 300, and "1/2" is the parts held against those needed.
            Assert.Equal(new[] { "Upgrade Big Sawmill", "2", "1/2", "1,900/300" }, shown);
            Assert.Equal(112, sawmill.ItemId);
            Assert.False(BoardStorageManager.Instance.HasItem(90));
            // Buy-all takes 2 gems for the missing part and 300 coins for the upgrade. It uses
            // both parts, so none of item 90 is left.
            Assert.Equal(new[] { 2500 - 600 - 300, 40 - 2 }, new[] { UserInfo.Instance.Cash, UserInfo.Instance.FavorAmount });
            var bought = sent.OfType<BuyAllItemsChangeEventMessage>().Single();
            Assert.Equal(new[] { 90, 1, AppBuyAllItemsChangeEventSource.INDUSTRY_UPGRADE, 112 }, new[] { bought.itemIds.Single(), bought.quantities.Single(), bought.source, bought.targetItemId });
            Assert.Equal(112, sent.OfType<UpgradeCellChangeEventMessage>().Single().newItemId);
            Assert.Empty(Dialogs());
        }

        [Fact]
        public void ATappedBusinessShowsItsOrderBoardWhichDeliversSpeedsUpDiscardsAndGoesToTheNextAndAMasteredOneItsRevenue()
        {
            StartBoard();
            // Two finished bakeries, so the order board has a next business to move to.
            Cell first = Built(30), second = Built(30);
            int received = GameServer.ReceivedChangeEvents.Count;

            first.GetComponent<TappableObject>().TapEnded();
            OrderBoardView board = Shown<OrderBoardView>();
            string[] firstOrder = { Label(board, "_orderText"), Label(board, "_rewardText") };
            // Delivering the first order, "Fountain 2/1" with a reward of 150, completes order-1.
            board.OnDeliverTapped();
            string speedUpCost = Label(board, "_speedUpCostText");
            // The speed-up's gem cost is read first, and the test later checks that the event sent
            // carries that same cost.
            board.OnSpeedUpTapped();
            string[] nextOrder = { Label(board, "_orderText"), Label(board, "_buyMissingCostText") };
            board.OnDiscardTapped();
            // After the discard, the next bakery shows its own order, "Wall Clock 1/1".
            board.OnNextBusinessTapped();
            string secondOrder = Label(Shown<OrderBoardView>(), "_orderText");
            // Cell 4 is a mastered business, so tapping it opens the revenue view, showing 20, and
            // selects the cell.
            CellRegistry.Instance.GetCellById(4).GetComponent<TappableObject>().TapEnded();
            string masteredRevenue = Label(Shown<MasteredBusinessView>(), "_dailyRevenueText");
            var sent = SentAfter<IChangeEvent>(received);

            Assert.Equal(new[] { "Fountain 2/1", "150" }, firstOrder);
            Assert.Equal(new[] { "Fountain 1/5", "10" }, nextOrder);
            Assert.Equal("Wall Clock 1/1", secondOrder);
            Assert.Equal(new[] { "order-1", "order-3" }, sent.OfType<OrderManagerCompleteOrderChangeEventMessage>().Select(e => e.orderHash));
            Assert.Equal(speedUpCost, sent.OfType<OrderManagerFertilizeCooldownOnOrderChangeEventMessage>().Single().clientFavorCost.ToString());
            Assert.True(SelectionManager.Instance.IsSelected(CellRegistry.Instance.GetCellById(4).gameObject));
            Assert.Equal("20", masteredRevenue);
        }

        [Fact]
        public void ANewUsersBakeryBoughtWithTheSavedPermitDeliversThroughItsOrderBoardWhichTurnsDeliverOnWhenTheNextOrderArrives()
        {
            StartBoard();
            Cell bakery = BoughtInMarket(2, 30);
            // Adds 121 seconds and runs three frames to finish building, as Built does, so the
            // bakery starts with an order it can deliver.
            TimeUtils.SetNow(TimeUtils.Now + 121);
            StandIn.RunFrames(3);
            int received = GameServer.ReceivedChangeEvents.Count;

            bakery.GetComponent<TappableObject>().TapEnded();
            OrderBoardView board = Shown<OrderBoardView>();
            var deliver = Child(board, "_deliverButton").GetComponent<UnityEngine.UI.Button>();
            bool ready = deliver.interactable;
            // After delivering, the button turns off. Only after 301 seconds and two frames does
            // the next order, "Wall Clock 1/1", arrive and turn it back on.
            board.OnDeliverTapped();
            bool waiting = deliver.interactable;
            TimeUtils.SetNow(TimeUtils.Now + 301);
            StandIn.RunFrames(2);

            Assert.Equal(new[] { true, false, true }, new[] { ready, waiting, deliver.interactable });
            Assert.Equal("Wall Clock 1/1", Label(board, "_orderText"));
            // The bakery costs 300 coins and the delivered order pays 150. Item 130 is the permit
            // it used.
            Assert.Equal(2500 - 300 + 150, UserInfo.Instance.Cash);
            Assert.False(BoardStorageManager.Instance.HasItem(130));
            Assert.Equal("order-1", SentAfter<OrderManagerCompleteOrderChangeEventMessage>(received).Single().orderHash);
        }

        [Fact]
        public void ABusinessThatDeliveredEverySavedOrderHidesItsBubbleThenGetsTheRefilledOrdersNextOne()
        {
            StartBoard();
            Cell bakery = BoughtInMarket(2, 30);
            TimeUtils.SetNow(TimeUtils.Now + 121);
            StandIn.RunFrames(3);
            // These goods are enough to deliver all three saved orders in a row.
            BoardStorageManager.Instance.StoreItem(40, 6);
            BoardStorageManager.Instance.StoreItem(80, 1);
            int received = GameServer.ReceivedChangeEvents.Count;
            bakery.GetComponent<TappableObject>().TapEnded();
            OrderBoardView board = Shown<OrderBoardView>();
            for (int order = 0; order < 3; order++)
            {
                board.OnDeliverTapped();
                // Time moves forward but no frame runs between deliveries. After the third
                // delivery the bakery has no order and no call-to-action state.
                TimeUtils.SetNow(TimeUtils.Now + 301);
            }
            var business = bakery.GetComponent<BusinessCellBehaviour>();
            var leftWithout = new object[] { business.CurrentOrderState, bakery.GetComponent<CTADraggableBehaviour>().State };
            // The two frames let the refilled orders arrive, and the bakery gets "Fountain 2/1"
            // again.
            StandIn.RunFrames(2);
            string refilled = Label(board, "_orderText");
            board.OnDeliverTapped();

            Assert.Equal(new object[] { BusinessCellBehaviour.BusinessOrderState.BusinessOrderNoOrder, null }, leftWithout);
            Assert.Equal("Fountain 2/1", refilled);
            // Each completion is followed by assigning the next hash, so the two lists run order-1
            // to order-3 and back, offset by one.
            Assert.Equal(new[] { "order-1", "order-2", "order-3", "order-1" }, SentAfter<OrderManagerCompleteOrderChangeEventMessage>(received).Select(e => e.orderHash));
            Assert.Equal(new[] { "order-2", "order-3", "order-1", "order-2" }, SentAfter<OrderManagerAssignCellWithOrderChangeEventMessage>(received).Select(e => e.orderHash));
        }

        [Fact]
        public void AnIndustryBuildingIsUpgradedOnceTheCityHallLevelAndCoinsAllowIt()
        {
            StartBoard();
            Cell sawmill = Built(110);

            sawmill.GetComponent<TappableObject>().TapEnded();
            UpgradeBuildingView view = Shown<UpgradeBuildingView>();
            // At city hall level 3 the upgrade button is off. Raising the level to 4 and opening
            // the view again turns it on.
            bool allowedAtLevel3 = Child(view, "_upgradeButton").GetComponent<UnityEngine.UI.Button>().interactable;
            view.OnCloseTapped();
            AppUserInfo.Instance.CityHallLevel = 4;
            sawmill.GetComponent<TappableObject>().TapEnded();
            view = Shown<UpgradeBuildingView>();
            bool allowedAtLevel4 = Child(view, "_upgradeButton").GetComponent<UnityEngine.UI.Button>().interactable;
            string header = Label(view, "_buildingNameText");
            string info = Label(view, "_infoText");
            view.OnUpgradeTapped();

            Assert.False(allowedAtLevel3);
            Assert.True(allowedAtLevel4);
            Assert.Equal("Upgrade Sawmill", header);
            Assert.Equal("Upgrade your Sawmill to make goods faster.", info);
            Assert.Equal(111, sawmill.ItemId);
            // 200 coins were paid for the sawmill and 400 for its upgrade to item 111.
            Assert.Equal(2500 - 200 - 400, UserInfo.Instance.Cash);
            Assert.Empty(Dialogs());
        }

        [Fact]
        public void CurrencyNeededNamesTheMissingCurrencyAndItsButtonGoesToTheCurrencysSource()
        {
            StartBoard();

            OpenMarket(3);
            // Item 121 lacks a currency of which 5 are needed. The button closes the view, leaving
            // only the market, and selects cell 5.
            TapItem(121);
            CurrencyNeededView view = Shown<CurrencyNeededView>();
            string shown = Label(view, "_amountLabel");
            view.OnGoToCurrenySourcePressed();

            Assert.Equal("5", shown);
            Assert.Equal(new[] { "ShopSlider" }, Dialogs());
            Assert.True(SelectionManager.Instance.IsSelected(CellRegistry.Instance.GetCellById(5).gameObject));
        }
    
        [Fact]
        public void EarnedPermitsAreShownAndFlownToTheHudAndThePermitScreensTellWhatIsHeldAndNeeded()
        {
            StartBoard();
            string permitKey = AppDisplayValueManager.GetKeyForPermit(1);
            IReward reward = new AppItemReward(130, 2);
            // Removing the reward from the displayed value before applying it keeps the HUD's
            // permit count at 1 while the model holds 3. The count becomes 3 only when the flight
            // ends after 60 frames.
            reward.RemoveFromDisplayValue();
            reward.Apply();

            PermitEarnedViewController.Present(new PermitEarnedViewController(new List<Permit> { new Permit(130, 2) }), ViewPresentation.Immediate);
            string earned = Label(Shown<PermitEarnedCellView>(), "_quantityLabel");
            int shownBeforeFlight = DisplayValueManager.GetDisplayValue<int>(permitKey);
            Shown<PermitEarnedView>().OnMarketButtonPressed();
            int shownInFlight = DisplayValueManager.GetDisplayValue<int>(permitKey);
            StandIn.RunFrames(60);
            ShopView market = Shown<ShopView>();
            string marketPermits = Label(market, "_permitCountText");
            market.OnPermitInfoButtonPressed();
            string held = Label(Shown<PermitInfoCellView>(), "_positivePermitCountLabel");

            Assert.Equal("x2", earned);
            Assert.Equal(new[] { 1, 1, 3 }, new[] { shownBeforeFlight, shownInFlight, DisplayValueManager.GetDisplayValue<int>(permitKey) });
            Assert.Equal("3", marketPermits);
            Assert.Equal("x3", held);
            Assert.Equal(new[] { "ShopSlider", "PermitInfoDialog" }, Dialogs());
        }

        [Fact]
        public void AnExpansionSignShowsItsRequirementsBuysItsPartsStartsGrowsFasterForGemsAndIsFinishedByATap()
        {
            StartBoard();
            GameObject sign = BoardExpansionFeature.GetActiveExpansionWithExpansionId(3);
            int received = GameServer.ReceivedChangeEvents.Count;

            // At city hall level 3 the sign shows its locked view and its requirements: population
            // 20 and level 4.
            sign.GetComponent<TappableObject>().TapEnded();
            AppExpansionView view = Shown<AppExpansionView>();
            bool locked = Child(view, "_lockedView").activeSelf;
            string[] requirements = { Label(view, "_requiredPopulationText"), Label(view, "_requiredCityHallLevelText") };
            AppUserInfo.Instance.CityHallLevel = 4;
            sign.GetComponent<TappableObject>().TapEnded();
            view = Shown<AppExpansionView>();
            string cost = Label(view, "_buyAllCostText");
            // With the level at 4, buy-all pays 6 gems for the parts and then offers Expand, which
            // takes 500 coins.
            view.OnBuyAllTapped();
            bool expandShown = Child(view, "_expandNowView").activeSelf;
            view.OnExpandTapped();
            sign.GetComponent<TappableObject>().TapEnded();
            AppExpansionProgressView progress = Shown<AppExpansionProgressView>();
            string speedUp = Label(progress, "_speedUpButtonText");
            // Speeding up costs another 6 gems, and the next tap finishes the expansion, removing
            // the sign and every HUD-attached view.
            progress.OnSpeedUpTapped();
            sign.GetComponent<TappableObject>().TapEnded();
            var sent = SentAfter<IChangeEvent>(received);

            Assert.True(locked);
            Assert.Equal(new[] { "20", "4" }, requirements);
            Assert.Equal("6", cost);
            Assert.True(expandShown);
            Assert.Equal("6", speedUp);
            Assert.Equal(new[] { 2500 - 500, 40 - 6 - 6 }, new[] { UserInfo.Instance.Cash, UserInfo.Instance.FavorAmount });
            Assert.False(BoardStorageManager.Instance.HasItem(90));
            Assert.Single(sent.OfType<Belsavel.CellBoard.ChangeEvents.AddExpansionChangeEventMessage>());
            Assert.Equal(6, sent.OfType<Belsavel.CellBoard.ChangeEvents.FertilizeExpansionChangeEventMessage>().Single().proratedFertilizeCost);
            Assert.Single(sent.OfType<Belsavel.Game.ChangeEvents.ClickToFinishExpansionChangeEventMessage>());
            Assert.Null(BoardExpansionFeature.GetActiveExpansionWithExpansionId(3));
            Assert.Empty(ViewManagerRegistry.NamedViewManager("HUDViewManager").GetAttachedViews());
        }
    
        [Fact]
        public void TheMarketDesignsTheBoardHidesItsItemsWhileOneIsMovedAndClosingReturnsToPlay()
        {
            StartBoard();
            ShopView shop = OpenMarket(0);
            Cell house = CellRegistry.Instance.GetCellById(3);

            SelectionManager.Instance.SelectObject(house.gameObject);
            bool[] whileMoving = { GameMode.IsActive(typeof(EditableItemEditMode)), Child(shop, "_itemListView").activeSelf };
            SelectionManager.Instance.Deselect();
            bool[] afterMoving = { GameMode.IsActive(typeof(BoardDesignMode)), Child(shop, "_itemListView").activeSelf };
            shop.OnCloseButtonPressed();

            Assert.Equal(new[] { true, false }, whileMoving);
            Assert.Equal(new[] { true, true }, afterMoving);
            Assert.True(GameMode.IsActive(typeof(LocalBoardMode)));
            Assert.Empty(Dialogs());
            Assert.Equal("Idle", HudState());
        }

        [Fact]
        public void UpgradesExpansionsAndPartPurchasesRefuseWhatTheUserLacksAndTakeNothing()
        {
            StartBoard();
            var sign = BoardExpansionFeature.GetActiveExpansionWithExpansionId(3).GetComponent<AppExpansionSignBehaviour>();
            Cell storage = CellRegistry.Instance.GetCellById(11);
            Cell sawmill = Built(110);
            var industry = sawmill.GetComponent<IndustryCellBehaviour>();
            int received = GameServer.ReceivedChangeEvents.Count;

            // At level 3 the expansion will not start, and fertilizing a sign that has not started
            // sends nothing.
            bool startedLocked = sign.StartExpansion();
            sign.ExpansionFertilize();
            // Buying a part of item 111 while it is locked returns false, and the sawmill cannot
            // be upgraded at level 3.
            bool lockedPartBought = new ConstructablePartList(new[] { new ConstructablePart(111, 1) }).BuyAll(0, 0);
            bool industryBelowLevel = industry.UpgradeBuilding();
            AppUserInfo.Instance.CityHallLevel = 4;
            bool startedWithoutParts = sign.StartExpansion();
            // With the level at 4 the expansion still lacks its parts, and with 399 coins the
            // upgrade, which costs 400, is refused.
            UserInfo.Instance.Cash = 399;
            bool industryShortOfCoins = industry.UpgradeBuilding();
            UserInfo.Instance.FavorAmount = 1;
            StorageViewController.Present(new StorageViewController(storage.GetComponent<StorageCellBehaviour>()), ViewPresentation.Immediate);
            // With 1 gem, the storage's buy-all opens NotEnoughGemsDialog instead of buying.
            Shown<StorageView>().OnBuyAllTapped();
            // Both discards are refused, so nothing is taken and no change event reaches the
            // server.
            bool[] discarded = { storage.GetComponent<StorageCellBehaviour>().DiscardItem(40, 3), storage.GetComponent<StorageCellBehaviour>().DiscardItem(61, 1) };

            Assert.Equal(new[] { false, false, false, false, false }, new[] { startedLocked, startedWithoutParts, lockedPartBought, industryBelowLevel, industryShortOfCoins });
            Assert.Equal(new[] { false, false }, discarded);
            Assert.Equal(new[] { 110, 51 }, new[] { sawmill.ItemId, storage.ItemId });
            Assert.Equal(new[] { 399, 1 }, new[] { UserInfo.Instance.Cash, UserInfo.Instance.FavorAmount });
            Assert.False(sign.IsStarted);
            Assert.False(BoardStorageManager.Instance.HasItem(90));
            Assert.Equal(new[] { "StorageDialog", "NotEnoughGemsDialog" }, Dialogs());
            Assert.Empty(SentAfter<IChangeEvent>(received));
            Shown<StorageView>().OnCloseTapped();
        }

        [Fact]
        public void BuyingABusinessInTheMarketTakesAPermitOfItsKindThenAUniversalOne()
        {
            StartBoard();
            BoardStorageManager.Instance.StoreItem(131, 1);
            int received = GameServer.ReceivedChangeEvents.Count;

            OpenMarket(2);
            // The first bakery uses the permit of its own kind (item 130) and leaves the universal
            // one (item 131).
            TapItem(30);
            bool universalKept = BoardStorageManager.Instance.HasItem(131) && !BoardStorageManager.Instance.HasItem(130);
            TapItem(30);
            // The second bakery uses the universal permit. The third finds none and opens
            // PermitNeededDialog.
            TapItem(30);

            Assert.True(universalKept);
            Assert.False(BoardStorageManager.Instance.HasItem(131));
            Assert.Equal(new[] { 30, 30 }, SentAfter<AddCellChangeEventMessage>(received).Select(e => e.itemId));
            Assert.Equal(new[] { "ShopSlider", "PermitNeededDialog" }, Dialogs());
        }

        [Fact]
        public void ABusinessTakesAPermitOfItsKindOrAUniversalOneWhereThoseCount()
        {
            StartTests.StartGame();
            var permits = PermitManager.Instance;
            // Removes the kind permit held at start so that no permit is left.
            BoardStorageManager.Instance.UnstoreItem(130);

            bool withNone = permits.CanBuyItem(30, true);
            BoardStorageManager.Instance.StoreItem(131, 1);
            // A universal permit counts only when the second argument is true, so the same check
            // gives false and then true.
            bool[] withUniversal = { permits.CanBuyItem(30, false), permits.CanBuyItem(30, true) };
            BoardStorageManager.Instance.StoreItem(130, 1);

            Assert.False(withNone);
            Assert.Equal(new[] { false, true }, withUniversal);
            Assert.True(permits.CanBuyItem(30, false));
            Assert.True(permits.CanBuyItem(20, false));
            Assert.Equal(130, permits.GetPermitItemForSubCategory(1).ItemId);
            Assert.True(new Permit(131, 1).IsUniversal());
        }
    }
}
