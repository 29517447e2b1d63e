/*
 * Tests coins, gems, currency caps, purchase packs, rewards and the buildings that spend and pay
 * them, starting from StartGame or StartBoard. Each test acts through managers, views or building
 * behaviours, then compares balances on UserInfo and CurrencyManager with change events GameServer
 * received, read through SentAfter from a count taken before acting. Dialogs opened by the code
 * are observed by attaching Shown<T> to their prefab with Watch before the action, so the
 * controller each dialog was configured with can be read back from Shown<T>.Last.
 */
using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Currency;
using Belsavel.CurrencyShop;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using Belsavel.InputHandling;
using Belsavel.Items;
using Belsavel.Rewards;
using Belsavel.Stubs;
using Belsavel.UI;
using UnityEngine;
using Xunit;
using static Belsavel.Tests.StartTests;

namespace Belsavel.Tests
{
    public class EconomyTests
    {
        /// <summary>
        /// A dialog's view, as the views will have it: it gets the controller that shows it.
        /// </summary>
        private class Shown<T> : MonoBehaviour, IConfigurable<T>
        {
            /// <summary>
            /// Shared by every Shown&lt;T&gt; of the same T; Watch resets it so a value from an
            /// earlier test isn't read back.
            /// </summary>
            public static T Last;

            public void Configure(T controller)
            {
                Last = controller;
            }
        }

        /// <summary>
        /// The component is added to the loaded prefab itself, so dialogs created from it
        /// afterwards carry Shown&lt;T&gt; and report their controller.
        /// </summary>
        private static void Watch<T>(string dialog)
        {
            Shown<T>.Last = default(T);
            Resources.Load<GameObject>(dialog).AddComponent<Shown<T>>();
        }

        /// <summary>
        /// Reads the numbers as (currency id, amount) pairs, e.g. (true, 1, 10, 2, 2) costs 10 of
        /// currency 1 and 2 of currency 2; an odd trailing number is dropped by the integer
        /// division.
        /// </summary>
        private static GameCurrencyAmountGroupMessage Amounts(bool requireAll, params long[] idAndAmount)
        {
            return new GameCurrencyAmountGroupMessage
            {
                requireAll = requireAll,
                currencyAmounts = Enumerable.Range(0, idAndAmount.Length / 2)
                    .Select(i => new GameCurrencyAmountMessage((int)idAndAmount[2 * i], idAndAmount[2 * i + 1])).ToArray()
            };
        }

        private static long Balance(int currencyId)
        {
            return CurrencyManager.Instance.GetUserCurrency(currencyId).Amount;
        }

        [Fact]
        public void CurrenciesAreSpentAndGainedWithinTheirCapsAndTheLegacyPathUsesTheUserInfo()
        {
            StartTests.StartGame();
            var manager = CurrencyManager.Instance;

            // Currency 1 starts at 30 and currency 2 at 5, as the refusal test's balances show;
            // both costs can be paid, so both are spent.
            Assert.True(manager.SpendAllCurrency(new GameCurrencyCost(Amounts(true, 1, 10, 2, 2))));
            // Currency 1 would reach 20 + 40 = 60 but stays at its cap of 50; currency 2 has no
            // such limit here and reaches 5 - 2 + 100 = 103.
            Assert.True(manager.GainCurrency(new GameCurrencyReward(Amounts(true, 1, 40, 2, 100))));
            Assert.True(manager.SpendCurrency(100, CurrencyType.Coins));
            // Gems go through the legacy path: the favor of 40 plus these 5 reads 45 under
            // FERTILIZE, and cash 2500 less 100 coins is 2400.
            manager.AddCurrency(5, CurrencyType.Gems);

            Assert.Equal(50, Balance(1));
            Assert.Equal(103, Balance(2));
            Assert.Equal(2400, UserInfo.Instance.Cash);
            Assert.Equal(45, manager.CurrencyAmount(CurrencyType.FERTILIZE));
        }

        [Fact]
        public void CostsTheUserCannotPayAreRefusedAndLeaveEveryBalance()
        {
            StartTests.StartGame();
            var manager = CurrencyManager.Instance;

            // Requires 6 of currency 2 while only 5 are held, so nothing is spent.
            Assert.False(manager.SpendAllCurrency(new GameCurrencyCost(Amounts(true, 1, 10, 2, 6))));
            Assert.False(manager.SpendAllCurrency(new GameCurrencyCost(Amounts(false, 1, 10))));
            Assert.False(manager.SpendCurrency(new GameCurrencyCost(Amounts(true, 1, 10)), 1));
            Assert.False(manager.SpendCurrency(new GameCurrencyCost(Amounts(false, 3, 1)), 3));
            // With requireAll false and currency 1 chosen, the 30 held are paid in full, leaving 0
            // while currency 2 keeps its 5.
            Assert.True(manager.SpendCurrency(new GameCurrencyCost(Amounts(false, 2, 6, 1, 30)), 1));
            // A negative gain is refused rather than treated as a spend.
            Assert.False(manager.GainCurrency(new GameCurrencyReward(Amounts(true, 2, -1))));
            // 2501 is one more than the 2500 cash held, so the spend is refused; a negative favor
            // spend is refused too.
            Assert.False(manager.SpendCurrency(2501, CurrencyType.Cash));
            Assert.False(manager.SpendCurrency(-1, CurrencyType.Favor));
            // A cap raise holding a negative amount is refused whole, so the cap of currency 1
            // stays 50.
            Assert.False(UserGameCurrencyCapMapFactory.GetCapMap().AddToCurrencyCapAmount(new GameCurrencyReward(Amounts(true, 1, 10, 2, -1))));

            Assert.Equal(0, Balance(1));
            Assert.Equal(5, Balance(2));
            Assert.Equal(50, UserGameCurrencyCapMapFactory.GetCapMap().GetCurrencyCapAmount(1));
            Assert.Equal(2500, UserInfo.Instance.Cash);
            Assert.Equal(40, UserInfo.Instance.FavorAmount);
        }

        [Fact]
        public void SpeedUpsArePricedAndCoinsAreSoldForGemsButGemPacksStayUnpaid()
        {
            StartTests.StartGame();
            List<ICurrencyShopItem> coinPacks = null, gemPacks = null;
            string bought = null, refused = null;

            CurrencyPackageFactory.GetFactory().GetCoinPackages(50, packs => coinPacks = packs);
            // Buying the first coin pack costs 5 gems for 100 coins and sends one BuyAllItems
            // message for item 201.
            coinPacks[0].Purchase(message => bought = message, error => refused = error, null);
            // Single also proves the purchase sent exactly one such message.
            var sent = SentAfter<BuyAllItemsChangeEventMessage>(GameServer.ReceivedChangeEvents.Count).Single();
            CurrencyPackageFactory.GetFactory().GetFavorPackages(50, packs => gemPacks = packs);
            // No paid answer is queued with BillingService here, so the gem pack's purchase ends
            // with the unpaid error.
            gemPacks.Single().Purchase(message => bought = message, error => refused = error, null);

            // Speed-up prices for two sets of arguments: the first comes out free, the second 15
            // gems.
            Assert.Equal(0, CurrencyConverterFactory.GetConverter().ProratedFertilizeCost(600, 50, 10));
            Assert.Equal(15, CurrencyConverterFactory.GetConverter().ProratedFertilizeCost(3600, 50, 3600));
            Assert.Equal(new[] { 5, 100 }, new[] { coinPacks[0].Price, coinPacks[0].RewardAmount });
            Assert.Equal(2600, UserInfo.Instance.Cash);
            Assert.Equal(35, UserInfo.Instance.FavorAmount);
            Assert.Equal(new[] { 201 }, sent.itemIds);
            Assert.Equal(new[] { 1 }, sent.quantities);
            Assert.Equal("com.belsavel.gems.large", gemPacks[0].ProductId);
            Assert.Equal(StoreProductManager.kUnpaidError, refused);
        }

        [Fact]
        public void ABusinessShortOfGemsForItsMissingItemsOffersGemsAndOncePaidIsSelectedAgainToDeliver()
        {
            StartBoard();
            // The bakery is item 30; building it costs 300 coins, as the cash checks show.
            Cell bakery = Built(30);
            // Unstoring two of item 40 leaves the bakery's order short of items, and zero gems
            // can't pay for them.
            BoardStorageManager.Instance.UnstoreItem(40);
            BoardStorageManager.Instance.UnstoreItem(40);
            UserInfo.Instance.FavorAmount = 0;
            int received = GameServer.ReceivedChangeEvents.Count;

            bakery.GetComponent<TappableObject>().TapEnded();
            StandIn.RunFrames(1);
            Object.FindObjectOfType<OrderBoardView>().OnBuyMissingTapped();
            StandIn.RunFrames(1);
            // Tapping buy-missing without gems deselects the bakery, closing its order board, and
            // opens the gem offer.
            bool boardClosed = !SelectionManager.Instance.IsSelected(bakery.gameObject);
            // The next purchase is answered as paid, so the gem pack below is credited.
            BillingService.AnswerNextPurchase(PurchaseResult.Paid);
            Object.FindObjectsOfType<CurrencyShopItemView>().Single(cell => cell.transform.Find("_nameText").GetComponent<FontController>().text == "Pile of Gems").OnBuyButtonPressed();
            StandIn.RunFrames(2);
            // The order board is shown again for the bakery, and this tap pays for the missing
            // items and delivers.
            Object.FindObjectsOfType<OrderBoardView>().Single(view => view.gameObject.activeInHierarchy).OnBuyMissingTapped();

            Assert.True(boardClosed);
            Assert.True(SelectionManager.Instance.IsSelected(bakery.gameObject));
            // Cash is 2500 less 300 for the bakery plus 150 from the order; gems are 20 from the
            // pack less 5 for the missing items.
            Assert.Equal(new[] { 2500 - 300 + 150, 20 - 5 }, new[] { UserInfo.Instance.Cash, UserInfo.Instance.FavorAmount });
            Assert.True(SentAfter<OrderManagerCompleteOrderChangeEventMessage>(received).Single().shouldBuyMissingItems);
        }

        [Fact]
        public void TheCityHallCollectsRevenueWhenTappedItsDialogStartsAndSpeedsUpItsUpgradeAndItLevelsUpOnceComplete()
        {
            StartBoard();
            Cell cell = CellRegistry.Instance.GetCellById(1);
            var cityHall = cell.GetComponent<CityHallCellBehaviour>();
            long start = TimeUtils.Now;
            int received = GameServer.ReceivedChangeEvents.Count;

            // The first tap collects 120 coins of revenue; collecting again 1800 seconds later
            // yields 60.
            cell.GetComponent<TappableObject>().TapEnded();
            int afterFullRevenue = UserInfo.Instance.Cash;
            TimeUtils.SetNow(start + 1800);
            cityHall.CollectRevenue(TimeUtils.Now);
            int afterHalfRevenue = UserInfo.Instance.Cash;
            StandIn.RunFrames(1);
            // One frame after collecting, the city hall reports its upgrade as ready.
            Assert.Equal(CityHallCellBehaviour.CityHallState.UpgradeReady, cityHall.CurrentState);
            cell.GetComponent<TappableObject>().TapEnded();
            StandIn.RunFrames(1);
            var dialog = Object.FindObjectOfType<CityHallView>();
            // Starting the upgrade costs 1000 coins and speeding it up 15 gems; the level still
            // reads 3 until the bubble is tapped.
            dialog.OnUpgradePressed();
            dialog.OnSpeedUpPressed();
            int levelBeforeComplete = AppUserInfo.Instance.CityHallLevel;
            StandIn.RunFrames(2);
            // Tapping the call-to-action bubble completes the upgrade, raising both the city hall
            // level and the user level to 4.
            cityHall.GetComponent<CTATappableBehaviour>().CTATransform.GetComponent<TappableObject>().TapEnded();
            var sent = SentAfter<IChangeEvent>(received);

            Assert.Equal(2500 + 120, afterFullRevenue);
            Assert.Equal(afterFullRevenue + 60, afterHalfRevenue);
            Assert.Equal(afterHalfRevenue - 1000, UserInfo.Instance.Cash);
            Assert.Equal(40 - 15, UserInfo.Instance.FavorAmount);
            Assert.Equal(3, levelBeforeComplete);
            Assert.Equal(4, AppUserInfo.Instance.CityHallLevel);
            Assert.Equal(4, UserInfo.Instance.Level);
            Assert.Equal(new[] { 1000 }, sent.OfType<CityHallUpgradeStartChangeEventMessage>().Select(e => e.coinCost));
            Assert.Equal(new[] { 15 }, sent.OfType<CityHallUpgradeSpeedUpChangeEventMessage>().Select(e => e.cost));
            Assert.Single(sent.OfType<CityHallUpgradeCompleteChangeEventMessage>());
            Assert.Equal(new long[] { 120, 60 }, sent.OfType<CollectRevenueChangeEventMessage>().Select(e => e.totalRevenue));
        }

        [Fact]
        public void ABusinessShowsItsOrderOnItsBubbleDeliveriesPayAndCountAndOnceMasteredItDropsRevenue()
        {
            StartBoard();
            var starsGained = new List<int>();
            // Collects each increase of mastery stars reported for any business.
            BusinessModel.BusinessMasteryStarsIncreasedCallback heardStars = (stars, cell) => starsGained.Add(stars);
            BusinessModel.OnBusinessMasteryStarsIncreased += heardStars;
            Cell bakery = Built(30);
            var business = bakery.GetComponent<BusinessCellBehaviour>();
            var bubble = bakery.GetComponent<CTADraggableBehaviour>();
            int received = GameServer.ReceivedChangeEvents.Count;

            // Captured before delivering: the bubble shows a ready order, and after delivery it
            // has no state.
            string readyState = bubble.State;
            Assert.True(business.DeliverOrder());
            StandIn.RunFrames(1);
            string refreshingState = bubble.State;
            int fulfilled = business.OrdersFulfilledThisLevel;
            ((AppCell)bakery).AppCellInfo.completedOrders = 14;
            // 301 seconds let the next order come in before delivering again.
            TimeUtils.SetNow(TimeUtils.Now + 301);
            StandIn.RunFrames(1);
            Assert.True(business.DeliverOrder());
            StandIn.RunFrames(3);
            TimeUtils.SetNow(TimeUtils.Now + 3600);
            // An hour later, collecting city hall revenue also drops revenue from the mastered
            // bakery, shown by its effect under the pivot.
            CellRegistry.Instance.GetCellById(1).GetComponent<CityHallCellBehaviour>().CollectRevenue(TimeUtils.Now);
            BusinessModel.OnBusinessMasteryStarsIncreased -= heardStars;

            Assert.Equal("WorldEventBusinessOrderReadyToDeliver", readyState);
            Assert.Null(refreshingState);
            Assert.Equal(1, fulfilled);
            Assert.Equal(new[] { 1 }, starsGained);
            Assert.True(business.IsMastered);
            // Mastery turns the bakery into item 31.
            Assert.Equal(31, bakery.ItemId);
            // The expected cash is built from its parts: building cost, two order payments and the
            // revenue collected.
            Assert.Equal(2500 - 300 + 150 + 200 + 5 * 8 + 100, UserInfo.Instance.Cash);
            Assert.Equal(1, BoardStorageManager.Instance.UserItems[40].count);
            Assert.Equal(2, BoardStorageManager.Instance.UserItems[61].count);
            // Two deliveries give two completion messages, with hashes in delivery order.
            Assert.Equal(new[] { "order-1", "order-2" }, SentAfter<OrderManagerCompleteOrderChangeEventMessage>(received).Select(e => e.orderHash));
            Assert.NotNull(bakery.pivot.Find("vfx_business_revenue_collection(Clone)"));
        }

        [Fact]
        public void TheTradingPostIsLockedBelowItsCityHallLevelAndReadyToCollectOnceASaleHasFinished()
        {
            StartBoard();
            // Both trading dialogs are watched so the controller each one receives can be checked.
            Watch<TradingLockedViewController>("TradingLockedDialog");
            Watch<TradingViewController>("TradingDialog");
            Cell post = Built(100);
            var animator = post.GetComponent<Animator>();

            // At city hall level 3 the post shows Locked, and tapping it opens the locked dialog
            // naming level 4.
            bool lockedAtLevel3 = animator.GetCurrentAnimatorStateInfo(0).IsName("Locked");
            post.GetComponent<TappableObject>().TapEnded();
            // Raising the level moves the post to Idle after one frame.
            AppUserInfo.Instance.CityHallLevel = 4;
            StandIn.RunFrames(1);
            bool idleAtLevel4 = animator.GetCurrentAnimatorStateInfo(0).IsName("Idle");
            // Moving the clock far forward lets the sale finish, so the post turns ReadyToCollect
            // and its bubble opens the trading dialog.
            TimeUtils.SetNow(2000000000);
            StandIn.RunFrames(2);
            var bubble = post.GetComponent<CTATappableBehaviour>();
            bubble.CTATransform.GetComponent<TappableObject>().TapEnded();

            Assert.True(lockedAtLevel3);
            Assert.Equal(4, Shown<TradingLockedViewController>.Last.TradingPost.RequiredCityHallLevel);
            Assert.True(idleAtLevel4);
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("ReadyToCollect"));
            Assert.Equal("TradingReadyToCollect", bubble.State);
            Assert.NotNull(Shown<TradingViewController>.Last);
        }

        [Fact]
        public void DoobersShowInTheCarouselAndATappedOneGrantsItsRewardOnce()
        {
            StartTests.StartGame();
            var carousel = new CarouselDooberController(new GameObject("Doobers").transform);
            // Four doobers worth 1 to 4 coins; the carousel hides the fourth at first.
            var doobers = Enumerable.Range(1, 4).Select(coins => new CraftDoober(new CashReward(coins), "icon_coin")).ToList();
            doobers.ForEach(carousel.Add);

            bool lastHidden = !doobers[3].IsVisible;
            // Tapping the view in the first slot collects the 1-coin doober; calling Collect on it
            // again grants nothing, so cash ends at 2501.
            Object.FindObjectsOfType<CraftDooberView>().Single(view => view.transform.parent.name == "Slot0").GetComponent<TappableObject>().TapEnded();
            doobers[0].Collect();
            StandIn.RunFrames(1);

            Assert.True(lastHidden);
            Assert.Equal(2501, UserInfo.Instance.Cash);
            // Removing the first doober reveals the fourth, highlights the next one and leaves
            // three views.
            Assert.True(doobers[3].IsVisible);
            Assert.True(doobers[1].IsHighlighted);
            Assert.Equal(3, Object.FindObjectsOfType<CraftDooberView>().Length);
        }

        [Fact]
        public void RewardsAreGrantedAndTheDisplayValuesHoldThemBackUntilTheyLand()
        {
            StartBoard();
            var rewards = new IReward[] { new CashReward(50), new AppItemReward(90, 2), new AppStarsReward(2), new AppUnlockItemReward(100), new CurrencyReward(1, 5) };

            foreach (IReward reward in rewards)
            {
                // Each reward is taken out of the display values before it is applied, so the
                // shown values lag the real ones.
                reward.RemoveFromDisplayValue();
                reward.Apply();
            }
            // Read while every reward is applied but not yet shown: cash 2500, material storage 3,
            // tickets 30 and stars 3.
            var shownInFlight = new[] { DisplayValueManager.kCashKey, AppDisplayValueManager.kMaterialStorageKey, AppDisplayValueManager.kBoardwalkTicketsKey, AppDisplayValueManager.kMasteryStarsKey }.Select(DisplayValueManager.GetDisplayValue<int>).ToArray();
            foreach (IReward reward in rewards)
            {
                // Adding each reward back raises the shown values: 50 cash, 2 planks, 5 tickets
                // and 2 stars; the item unlock adds to none of these.
                reward.AddToDisplayValue();
            }

            Assert.Equal(new[] { 2500, 3, 30, 3 }, shownInFlight);
            Assert.Equal(2550, DisplayValueManager.GetDisplayValue<int>(DisplayValueManager.kCashKey));
            Assert.Equal(5, DisplayValueManager.GetDisplayValue<int>(AppDisplayValueManager.kMaterialStorageKey));
            Assert.Equal(35, DisplayValueManager.GetDisplayValue<int>(AppDisplayValueManager.kBoardwalkTicketsKey));
            Assert.Equal(5, DisplayValueManager.GetDisplayValue<int>(AppDisplayValueManager.kMasteryStarsKey));
            Assert.Equal(AppDisplayValueManager.kMaterialStorageKey, rewards[1].DisplayValueKey());
            // Display text reads in reward order; the cash reward shows only its number.
            Assert.Equal(new[] { "50", "2 Planks", "2 Mastery Stars", "Trading Post", "5 Tickets" }, rewards.Select(reward => reward.DisplayText()));
            Assert.Equal(new[] { "item_90", "item_100" }, new[] { rewards[1].DisplayPrefabName(), rewards[3].DisplayPrefabName() });
        }

        /// <summary>
        /// Stands in for a floating text controller: fixed text and image, and a flag set when the
        /// view dismisses it.
        /// </summary>
        private class FloatingText : IFloatingTextViewController
        {
            public bool Dismissed;

            public string Text { get { return "+5"; } }
            public string Image { get { return "icon_ticket.png"; } }

            public void DismissFloatingText()
            {
                Dismissed = true;
            }
        }

        [Fact]
        public void TheHudLabelFollowsTheBalanceAndFloatingTextDismissesItselfOnceShown()
        {
            StartTests.StartGame();
            GameObject prefab = ViewPrefabs.Register("TicketsLabel", typeof(CurrencyInventoryLabel));
            // The private currency id is set on the prefab before Instantiate, so the label
            // instance follows currency 1.
            typeof(CurrencyInventoryLabel).GetField("_currencyId", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(prefab.GetComponent<CurrencyInventoryLabel>(), 1);
            var label = Object.Instantiate(prefab).GetComponentInChildren<FontController>();
            var view = Object.Instantiate(ViewPrefabs.Register("FloatingText", typeof(FloatingTextView))).GetComponent<FloatingTextView>();
            var floatingText = new FloatingText();

            // One frame lets the label show the starting 30 tickets; the gain of 5 makes it read
            // 35.
            StandIn.RunFrames(1);
            string shownAtStart = label.text;
            CurrencyManager.Instance.GainCurrency(new GameCurrencyAmount(1, 5));
            // Configuring the view shows the text at once but doesn't dismiss it; within 30 frames
            // it dismisses itself.
            view.Configure(floatingText);
            string shownText = view.GetComponentInChildren<FontController>().text;
            bool dismissedAtOnce = floatingText.Dismissed;
            StandIn.RunFrames(30);

            Assert.Equal("30", shownAtStart);
            Assert.Equal("35", label.text);
            Assert.Equal("+5", shownText);
            Assert.False(dismissedAtOnce);
            Assert.True(floatingText.Dismissed);
        }

        [Fact]
        public void TheCityHallRefusesWhatItCannotPayOrMeetAndItsRevenueSplitsWithoutDropPoints()
        {
            StartBoard();
            var cityHall = CellRegistry.Instance.GetCellById(1).GetComponent<CityHallCellBehaviour>();
            var manager = CityHallRevenueCollectManager.Instance;
            int received = GameServer.ReceivedChangeEvents.Count;

            UserInfo.Instance.Cash = 999;
            // 999 coins fall short of the 1000 the upgrade costs, so it isn't started; a speed-up
            // with no upgrade running sends nothing.
            bool startedShort = cityHall.UpgradeBuilding();
            cityHall.SpeedUpUpgrade();
            UserInfo.Instance.Cash = 1000;
            // 1000 coins start the upgrade, leaving 0; starting again while it runs is refused.
            Assert.True(cityHall.UpgradeBuilding());
            bool startedTwice = cityHall.UpgradeBuilding();
            // 14 gems fall short of the 15 a speed-up costs, so it is refused and the favor stays
            // 14.
            UserInfo.Instance.FavorAmount = 14;
            cityHall.SpeedUpUpgrade();
            // Completing before the upgrade time has passed leaves the level at 3; an hour later
            // it reaches 4.
            cityHall.UpgradeComplete();
            int levelBeforeTime = AppUserInfo.Instance.CityHallLevel;
            TimeUtils.SetNow(TimeUtils.Now + 3600);
            cityHall.UpgradeComplete();
            // The camera is moved off to (100,20,100) before collecting revenue.
            Camera.main.transform.position = new Vector3(100, 20, 100);
            cityHall.CollectRevenue(TimeUtils.Now);
            // A second collection 59 seconds later sends no revenue, leaving only the 120
            // collected first.
            cityHall.CollectRevenue(TimeUtils.Now + 59);

            Assert.False(startedShort);
            Assert.False(startedTwice);
            Assert.Equal(3, levelBeforeTime);
            Assert.Equal(4, AppUserInfo.Instance.CityHallLevel);
            Assert.Equal(new[] { 0, 14 }, new[] { UserInfo.Instance.Cash, UserInfo.Instance.FavorAmount });
            Assert.Empty(manager.GetDropAmounts(23, 0));
            // Revenue is split into drops that sum to the total: 11 + 11 + 1 = 23 and 24 + 23 + 23
            // = 70, while zero drop points give none.
            Assert.Equal(new[] { 11, 11, 1 }, manager.GetDropAmounts(23, 5));
            Assert.Equal(new[] { 24, 23, 23 }, manager.GetDropAmounts(70, 5));
            var sent = SentAfter<IChangeEvent>(received);
            Assert.Single(sent.OfType<CityHallUpgradeStartChangeEventMessage>());
            Assert.Empty(sent.OfType<CityHallUpgradeSpeedUpChangeEventMessage>());
            Assert.Equal(new long[] { 120 }, sent.OfType<CollectRevenueChangeEventMessage>().Select(e => e.totalRevenue));
        }

        [Fact]
        public void OrdersWithMissingItemsAreRefusedUnlessTheMissingOnesAreBoughtWithGemsAndOnlyReadyOnesAreDiscarded()
        {
            StartBoard();
            Cell bakery = Built(30);
            var business = bakery.GetComponent<BusinessCellBehaviour>();
            var bubble = bakery.GetComponent<CTADraggableBehaviour>();
            // Unstoring two of item 40 leaves the order short, so the bubble shows it active
            // rather than ready.
            BoardStorageManager.Instance.UnstoreItem(40);
            BoardStorageManager.Instance.UnstoreItem(40);
            StandIn.RunFrames(1);

            string shortState = bubble.State;
            // A short order can't be delivered and pays nothing: cash stays 2500 less 300 for the
            // bakery.
            bool deliveredShort = business.DeliverOrder();
            int cashWhenRefused = UserInfo.Instance.Cash;
            // Delivering partially pays 5 gems for the missing items and then pays the 150 order
            // reward.
            Assert.True(business.DeliverPartialOrder());
            // An order still waiting for its refresh can't be discarded.
            bool discardedWaiting = business.DiscardOrder();
            TimeUtils.SetNow(TimeUtils.Now + 301);
            StandIn.RunFrames(1);
            // After 301 seconds the next order is ready and can be discarded, moving on to order-3
            // with the bubble refreshing.
            Assert.True(business.DiscardOrder());
            StandIn.RunFrames(1);

            Assert.Equal("WorldEventBusinessOrderActive", shortState);
            Assert.False(deliveredShort);
            Assert.Equal(2500 - 300, cashWhenRefused);
            Assert.Equal(2500 - 300 + 150, UserInfo.Instance.Cash);
            Assert.Equal(40 - 5, UserInfo.Instance.FavorAmount);
            Assert.False(discardedWaiting);
            Assert.Equal(1, business.NumberOfOrdersCompleted);
            Assert.Equal("order-3", business.ActiveOrderHash);
            Assert.Equal("WorldEventBusinessOrderRefreshing", bubble.State);
        }

        [Fact]
        public void UpsellsAreRefusedBelowTheirLevelAndPurchasesTheUserCannotPayChangeNothing()
        {
            StartTests.StartGame();
            Watch<MessageViewController>("MessageDialog");
            List<ICurrencyShopItem> coinPacks = null;
            string refused = null;
            int reloads = 0;

            // The upsell's reload callback must not run: the shown pack's buy button and the close
            // tap leave it uncalled.
            AppUpsellManager.Instance.DisplayGemUpsell(100, null, () => reloads++);
            StandIn.RunFrames(1);
            Object.FindObjectOfType<CurrencyShopItemView>().OnBuyButtonPressed();
            Object.FindObjectOfType<CurrencyUpsellView>().OnCloseTapped();
            // 19 gems can't pay for the pack of 400 coins, so the purchase reports an error and
            // changes no balance.
            UserInfo.Instance.FavorAmount = 19;
            CurrencyPackageFactory.GetFactory().GetCoinPackages(400, packs => coinPacks = packs);
            coinPacks.Single().Purchase(message => reloads++, error => refused = error, null);
            // At level 1 the coin upsell isn't offered; a message dialog says there aren't enough
            // coins instead.
            UserInfo.Instance.Level = 1;
            AppUpsellManager.Instance.DisplayCoinUpsell(3000, null);

            Assert.Equal(0, reloads);
            Assert.NotNull(refused);
            Assert.Equal(new[] { 2500, 19 }, new[] { UserInfo.Instance.Cash, UserInfo.Instance.FavorAmount });
            Assert.Equal(AppSharedStrings.FailMessageBodyNotEnoughCoins, Shown<MessageViewController>.Last.Body);
        }
    }
}
