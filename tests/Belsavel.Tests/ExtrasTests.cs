/*
 * Drives the started game through its bundle-pack, promotion, social, crash-reporting, camera and
 * guide features, one scenario per test. Each test asserts on what the game sends to GameServer
 * and on the scene afterwards. The helpers read label text by child name, list the attached views,
 * and find the single active view of a type. Most scenarios first read a baseline (event count,
 * storage count, camera position), then act, run frames, and compare against that baseline. The
 * static import of StartTests supplies ServerSends and the base StartGame.
 */
using System.Linq;
using Belsavel.Actions;
using Belsavel.Ads;
using Belsavel.Ads.UI;
using Belsavel.BundlePacks;
using Belsavel.BundlePacks.UI;
using Belsavel.CameraTools;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.API;
using Belsavel.Core.AppConstants;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.GameContext;
using Belsavel.Core.Initialization;
using Belsavel.Core.Protobuf;
using Belsavel.Game;
using Belsavel.InputHandling;
using Belsavel.Social;
using Belsavel.Stubs;
using Belsavel.UI;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Belsavel.Tests.StartTests;

namespace Belsavel.Tests
{
    public class ExtrasTests
    {
        /// <summary>
        /// Looks up a direct child by its object name and reads its FontController text. A missing
        /// child makes Find return null, so the test fails with a NullReferenceException rather
        /// than an assertion message.
        /// </summary>
        private static string Label(Component view, string field)
        {
            return view.transform.Find(field).GetComponent<FontController>().text;
        }

        /// <summary>
        /// Runs one frame first so that views opened or closed by the last call are counted, then
        /// returns the attached view names in the manager's order.
        /// </summary>
        private static string[] Dialogs()
        {
            StandIn.RunFrames(1);
            return ViewManagerRegistry.MainViewManager.GetAttachedViews().Select(view => view.name).ToArray();
        }

        /// <summary>
        /// Single throws if no active instance exists or if several do, so a test using it also
        /// proves exactly one such view is on screen.
        /// </summary>
        private static T Shown<T>() where T : Component
        {
            StandIn.RunFrames(1);
            return Object.FindObjectsOfType<T>().Single(view => view.gameObject.activeInHierarchy);
        }

        /// <summary>
        /// Reads each item's quantity text in the order GetComponentsInChildren yields them, so the
        /// expected arrays depend on item order in the hierarchy.
        /// </summary>
        private static string[] Quantities(Component view)
        {
            return view.GetComponentsInChildren<BundlePackItemView>().Select(item => Label(item, "_quantityLabel")).ToArray();
        }

        /// <summary>
        /// Hides the imported StartTests.StartGame, which is why the call inside is qualified. The
        /// three extra frames let the first frame's work finish before any test reads the scene.
        /// </summary>
        private static void StartGame()
        {
            StartTests.StartGame();
            StandIn.RunFrames(3);
        }

        [Fact]
        public void ThePackAssignedAtLoginShowsOnItsButtonAndScreenAndAnUnpaidPurchaseGrantsNothing()
        {
            // The count is taken before login, so the shown-pack event must come from this flow
            // and not from earlier tests.
            int sent = GameServer.ReceivedChangeEvents.Count;
            StartGame();
            GameObject button = GameObject.Find("BundlePackButton");
            // Baseline storage count for item 120, compared after the buy; no purchase answer is
            // queued here, unlike the paid test.
            int statues = BoardStorageManager.Instance.GetNumberInStorage(120);

            button.GetComponent<BundlePackButton>().OnButtonPressed();
            BundlePackView pack = Shown<BundlePackView>();
            // The purchase gets no paid answer, so the pack dialog stays attached and the item
            // count stays unchanged.
            pack.OnBuyButtonTapped();

            var shown = GameServer.ReceivedChangeEvents.Skip(sent).OfType<ShownPackChangeEventMessage>().Single();
            Assert.Equal(1, shown.packId);
            // Allows five seconds of slack between sending the event and reading the clock.
            Assert.InRange(shown.seenTime, TimeUtils.Now - 5, TimeUtils.Now);
            Assert.True(button.activeSelf);
            Assert.Equal("60% OFF", Label(button.transform, "_discountLabel"));
            Assert.Equal(new[] { "Starter Bundle", "$4.99", "60% OFF" }, new[] { Label(pack, "_titleLabel"), Label(pack, "_priceLabelNoSale"), pack.transform.Find("_saleTag").GetComponentInChildren<FontController>().text });
            Assert.Equal(new[] { "x1", "x5", "x2" }, Quantities(pack));
            Assert.Equal(statues, BoardStorageManager.Instance.GetNumberInStorage(120));
            Assert.Equal(new[] { "BundlePackDialog" }, Dialogs());
            Assert.True(BundlePacksManager.Instance.ShouldShowBundlePack());
        }

        [Fact]
        public void APaidPackBoughtFromTheCurrencyShopGrantsItsItemsShowsThemAndHidesTheButton()
        {
            StartGame();
            int statues = BoardStorageManager.Instance.GetNumberInStorage(120);
            Object.FindObjectOfType<HUDView>().OnCoinButtonPressed();
            Shown<CurrencyShopBundlePackView>().OnBundlePackButtonPressed();
            // Queues the billing answer before the tap, because the purchase asks for it during
            // OnBuyButtonTapped.
            BillingService.AnswerNextPurchase(PurchaseResult.Paid);
            Shown<BundlePackView>().OnBuyButtonTapped();
            BundlePackPurchasedView purchased = Shown<BundlePackPurchasedView>();

            // A paid buy grants exactly one item 120; the purchased view lists the same quantities
            // as the offer.
            Assert.Equal(statues + 1, BoardStorageManager.Instance.GetNumberInStorage(120));
            Assert.Equal(new[] { "x1", "x5", "x2" }, Quantities(purchased));
            Assert.False(GameObject.Find("BundlePackButton"));
            Assert.False(BundlePacksManager.Instance.ShouldShowBundlePack());
        }

        [Fact]
        public void AnExpiredPackHidesItsButtonAndTheNextGoesOnlyAfterTheCooldownToAUserOfItsLevels()
        {
            StartGame();
            // Counted after login so that only events caused by the messages and level changes
            // below are checked.
            int sent = GameServer.ReceivedChangeEvents.Count;
            // endTime is ten seconds in the past, so the user's pack has already expired when this
            // arrives.
            var info = new BundlePacksInfoMessage { userBundlePack = new UserBundlePackMessage { bundleId = 1, endTime = TimeUtils.Now - 10 } };
            // The pack is open to levels 4 to 5 with a 60-second cooldown. After SetNow adds 60,
            // the clock is 70 seconds past endTime, beyond the cooldown.
            info.bundlePacks.data[1] = new BundlePackMessage { bundleId = 1, productId = "com.belsavel.bundle.starter", minLevel = 4, maxLevel = 5, duration = 100, cooldown = 60, criteria = new BundlePackCriteriaMessage { NonPayer = true } };
            ServerSends("BundlePacksInfo", info);
            StandIn.RunFrames(1);
            bool hiddenWhenExpired = GameObject.Find("BundlePackButton") == null;
            TimeUtils.SetNow(TimeUtils.Now + 60);
            // Level 3 is below minLevel 4, so no event may be sent; the count is read straight
            // after the change.
            UserInfo.Instance.Level = 3;
            int sentForLevel3 = GameServer.ReceivedChangeEvents.Count;
            // Level 4 falls in range, and the two frames let the pack be offered again with id 1.
            UserInfo.Instance.Level = 4;
            StandIn.RunFrames(2);

            Assert.True(hiddenWhenExpired);
            Assert.Equal(sent, sentForLevel3);
            Assert.Equal(1, GameServer.ReceivedChangeEvents.Skip(sent).OfType<ShownPackChangeEventMessage>().Single().packId);
            Assert.True(GameObject.Find("BundlePackButton").activeSelf);
        }

        [Fact]
        public void TheNewsIconShowsItsPromotionTheLogoMenuListsTheAppsAndTheirButtonsOpenTheirAddresses()
        {
            StartGame();
            XPromoButton icon = Object.FindObjectOfType<XPromoButton>();
            // Read before the tap, because tapping the ad removes the icon.
            bool iconShown = icon.transform.Find("_image").GetComponent<Image>().enabled;
            icon.OnButtonPressed();
            FullScreenPromotionAdsView ad = Shown<FullScreenPromotionAdsView>();
            Sprite art = ad.transform.Find("_background").GetComponent<Image>().sprite;
            // Tapping the ad opens the first store page; the install button on the second menu row
            // opens the second.
            ad.OnAdTapped();
            Object.FindObjectOfType<HUDView>().OnSettingsButtonPressed();
            Shown<S8LogoButton>().OnClick();
            PromotionAdMenuRowView[] rows = Object.FindObjectsOfType<PromotionAdMenuRowView>();
            string[] titles = rows.Select(row => Label(row, "_title") + ": " + Label(row, "_installButtonText")).ToArray();
            rows[1].OnInstallButtonTapped();

            Assert.True(iconShown);
            // Unity's overloaded bool is false once the object is destroyed, so this checks the
            // icon removed itself.
            Assert.False(icon);
            // Checks that the background sprite came from the loaded image by its pixel width.
            Assert.Equal(96, art.texture.width);
            Assert.Equal(new[] { "Belsavel Farm: Install", "Belsavel Harbour: Install" }, titles);
            Assert.Equal(new[] { "https://store.example/apps/com.belsavel.farm", "https://store.example/apps/com.belsavel.harbour" }, StandIn.OpenedUrls);
            // Opening a store page records the platform call the game makes to reach the Android
            // player class.
            Assert.Contains("new AndroidJavaClass(com.unity3d.player.UnityPlayer)", StandIn.PlatformCalls);
            Assert.Equal(new[] { "SettingsDialog" }, Dialogs());
            Assert.True(Object.FindObjectOfType<S8LogoButton>().GetComponentInChildren<Image>().sprite != null);
        }

        [Fact]
        public void WithoutAPromotionTheNewsIconRemovesItselfAndALoginPromotionShowsOnceItsArtHasLoaded()
        {
            StartGame();
            // An empty promotion list is sent before the icon and dialog exist, so both start up
            // with nothing to show.
            ServerSends("PromotionAds", new PromotionAdsMessage());
            GameObject icon = Object.Instantiate(Resources.Load<GameObject>("XPromoButton"));
            new GameObject("PromotionAdInitialDialog").AddComponent<PromotionAdInitialDialog>();
            // Two frames let the icon and the dialog each react to the empty list.
            StandIn.RunFrames(2);
            string[] withNone = Dialogs();
            // Portrait and landscape use the same art, so the dialog can load whichever
            // orientation is current.
            var dialog = new PromotionAdDialogMessage { backgroundImageUrlPortrait = "promotions/farm_dialog.png", closeButtonImageUrlPortrait = "promotions/close.png", backgroundImageUrlLandscape = "promotions/farm_dialog.png", closeButtonImageUrlLandscape = "promotions/close.png" };
            ServerSends("PromotionAds", new PromotionAdsMessage { dialog = dialog });
            new GameObject("PromotionAdInitialDialog").AddComponent<PromotionAdInitialDialog>();
            // Six frames give the art time to load before the dialog is expected to appear.
            StandIn.RunFrames(6);

            Assert.False(icon);
            Assert.Empty(withNone);
            Assert.Equal(new[] { "PromotionAdDialog" }, Dialogs());
            Shown<FullScreenPromotionAdsView>().OnCloseTapped();
            // Closing the dialog must detach it without opening any page, unlike tapping the ad.
            Assert.Empty(Dialogs());
            Assert.Empty(StandIn.OpenedUrls);
        }

        [Fact]
        public void SigningInWithGooglePlayGamesAnswersNotSignedInAndTheFacebookInfoGivesTheRequestsLeft()
        {
            // Google Play Games calls are counted from here, so the activation made by login is
            // part of the expected list.
            int calls = PlayGamesPlatform.Calls.Count;
            StartGame();
            var statuses = new System.Collections.Generic.List<bool>();
            System.Action<bool> listener = statuses.Add;
            // The listener is removed right after the calls, so only statuses raised by this
            // sign-in are collected.
            SocialPlatformUtils.OnAuthenticationStatusChanged += listener;
            SocialPlatformUtils platform = SocialPlatformUtils.Instance;
            // Authenticate raises the status once, with false. The leaderboard and score calls
            // each add an Authenticate call, since the user is not signed in.
            platform.Authenticate();
            platform.ShowLeaderboardUI("towns");
            platform.ReportScore(100, "towns", null);
            SocialPlatformUtils.OnAuthenticationStatusChanged -= listener;
            FacebookUserInfo facebook = FacebookUserInfo.Instance;
            int[] left = { facebook.NumGiftSendRequestsAllowed, facebook.NumGiftAcceptRequestsAllowed, facebook.NumAskForHelpAcceptRequestsAllowed, facebook.NumAskForHelpSendRequestsAllowed };
            // Sending 5 gifts lowers the allowed sends from 15 to 10.
            facebook.OnGiftsSent(5);

            Assert.Equal(new[] { "InitializeInstance", "Activate", "Authenticate(silent)", "Authenticate", "Authenticate" }, PlayGamesPlatform.Calls.Skip(calls));
            Assert.Equal(new[] { false }, statuses);
            Assert.False(platform.Authenticated());
            Assert.Null(platform.GetUserName());
            Assert.Empty(Dialogs());
            Assert.Empty(StandIn.PlatformCalls);
            Assert.True(Singleton<LoginController>.Instance.isLoggedIn);
            Assert.Equal(new[] { 15, 0, 8, 0 }, left);
            Assert.Equal(10, facebook.NumGiftSendRequestsAllowed);
        }

        [Fact]
        public void CrashReportingStartsWithTheReleaseStageAndTheUsersTabAndTurnsOffWhereSharedConstantsSay()
        {
            StartGame();
            // The breadcrumb is left before the constants arrive, and it is still expected as the
            // last one after reporting is turned back on.
            CrashReporterController.Instance.LeaveBreadcrumb("Opened the market");
            var constants = new AppConstantsMessage { sharedConstants = new SharedConstantsMessage { qualityTieredAssets = new StringToStringDictionaryMessage(), disableBugsnag = true } };
            // With disableBugsnag set, no Bugsnag object may exist in the scene.
            ServerSends("AppConstants", constants);
            bool onWhenDisabled = Object.FindObjectOfType<Bugsnag>() != null;
            // The same message object is sent again with the flag cleared, which must create the
            // reporter.
            constants.sharedConstants.disableBugsnag = false;
            ServerSends("AppConstants", constants);

            Assert.True(Bugsnag.isInitialized);
            Assert.Equal(AppConfig.Instance.Environment.ToString(), Bugsnag.ReleaseStage);
            Assert.Equal("http://bugsnag.prod.example:49000", Bugsnag.NotifyUrl);
            // The user tab carries the logged-in id twice and the current level.
            Assert.Equal(new[] { "1001", "1001", "3" }, new[] { "id", "userId", "level" }.Select(key => Bugsnag.Tabs["user"][key]));
            Assert.Equal("Opened the market", Bugsnag.Breadcrumbs.Last());
            Assert.False(onWhenDisabled);
            Assert.NotNull(Object.FindObjectOfType<Bugsnag>());
        }

        [Fact]
        public void CameraActionsCentreZoomRotateAndAnimateTheCameraAndStopOrUndoTheirMoves()
        {
            StartGame();
            Transform camera = Camera.main.transform;
            CameraController controller = camera.GetComponent<CameraController>();
            Vector3 start = camera.position;
            Transform target = new GameObject("Target").transform;
            // y is 0, so centring must move only x and z and keep the camera height.
            target.position = new Vector3(10, 0, 6);

            new GameActionCenterCameraOnTransform(target).Execute();
            StandIn.RunFrames(20);
            Vector3 centred = camera.position;
            // The screen point counts y from the top; Unity counts it from the bottom, hence
            // Screen.height - 300 below. With a height of 1080 the target must land at y 780.
            new GameActionCenterCameraOnTransformOnScreenPoint(target, new Vector2(200, 300)).Execute();
            StandIn.RunFrames(20);
            Vector3 underPoint = Camera.main.WorldToScreenPoint(target.position);
            Vector3 beforeZoom = camera.position;
            // Zooms to height 8 over the target, giving (10, 8, 6); Undo must return to the
            // position taken just before.
            var zoom = new GameActionZoomToTransform(target, 8);
            zoom.Execute();
            StandIn.RunFrames(35);
            Vector3 zoomed = camera.position;
            zoom.Undo();
            StandIn.RunFrames(35);
            Vector3 undone = camera.position;
            // Pitch is checked to one decimal place, then Stop must leave the controller Idle.
            var rotate = new GameActionZoomToTransformAndRotate(target, 5, new Vector3(60, 0, 0));
            rotate.Execute();
            StandIn.RunFrames(35);
            float pitch = camera.rotation.eulerAngles.x;
            rotate.Stop();
            CameraStateBehaviour.CameraState stopped = controller.GetCurrentState().StateID;
            new GameActionPlayCameraAnimation().Execute();
            // After ten frames the animation has moved the camera; after sixty more it must be
            // back to Idle.
            StandIn.RunFrames(10);
            Vector3 animating = camera.position;
            StandIn.RunFrames(60);

            Assert.True(centred.EqualsVector3(new Vector3(10, start.y, 6), 0.01f));
            Assert.True(new Vector3(200, Screen.height - 300, underPoint.z).EqualsVector3(underPoint, 0.5f));
            Assert.True(zoomed.EqualsVector3(new Vector3(10, 8, 6), 0.01f));
            Assert.True(undone.EqualsVector3(beforeZoom, 0.01f));
            Assert.Equal(60, pitch, 1);
            Assert.Equal(CameraStateBehaviour.CameraState.Idle, stopped);
            Assert.NotEqual(camera.position, animating);
            Assert.Equal(CameraStateBehaviour.CameraState.Idle, controller.GetCurrentState().StateID);
        }

        [Fact]
        public void GuideActionsPointAtATargetUntilTouchedOrTimedOutSetCanvasGroupsAndFollowTheSelection()
        {
            StartGame();
            Transform target = new GameObject("Target").transform;
            target.position = new Vector3(4, 0, 4);
            new GameActionHighlightTransform(target).Execute();
            StandIn.RunFrames(1);
            Vector3 pointedAt = Object.FindObjectOfType<BouncingArrow>().transform.position;
            StandIn.Touch();
            StandIn.RunFrames(2);
            bool goneOnTouch = Object.FindObjectOfType<BouncingArrow>() == null;
            // The third argument makes the arrow time out: it is still up after 20 frames and gone
            // after 40.
            new GameActionHighlightTransform(target, false, 1).Execute();
            StandIn.RunFrames(20);
            bool upBeforeTimeout = Object.FindObjectOfType<BouncingArrow>() != null;
            StandIn.RunFrames(20);
            bool goneAfterTimeout = Object.FindObjectOfType<BouncingArrow>() == null;

            GameObject panel = new GameObject("Panel");
            GameObject faded = new GameObject("Faded");
            faded.AddComponent<CanvasGroup>().alpha = 0.5f;
            // The panel has no CanvasGroup, so one is added; the faded object keeps its own group,
            // now set to alpha 1.
            var block = new GameActionSetCanvasGroupProperties(new[] { panel, faded }) { interactable = false, alpha = 1 };
            block.Execute();
            bool[] blocked = { panel.GetComponent<CanvasGroup>().interactable, faded.GetComponent<CanvasGroup>().interactable };
            float blockedAlpha = faded.GetComponent<CanvasGroup>().alpha;
            // Undo must remove the added group and restore alpha 0.5 and interactable on the
            // existing one.
            block.Undo();
            StandIn.RunFrames(1);

            GameObject selectable = new GameObject("Selectable");
            // The behaviour runs its action when the object is selected; the arrow it makes must
            // go away again on deselect.
            selectable.AddComponent<PerformActionOnSelectedBehaviour>().Action = new GameActionHighlightTransform(selectable.transform, false, 0, Direction.Down, default(Vector3), false);
            SelectionManager.Instance.SelectObject(selectable);
            StandIn.RunFrames(1);
            bool shownOnSelection = Object.FindObjectOfType<BouncingArrow>() != null;
            SelectionManager.Instance.Deselect();
            StandIn.RunFrames(1);

            Assert.True(pointedAt.EqualsVector3(Camera.main.WorldToScreenPoint(target.position), 0.01f));
            Assert.True(goneOnTouch);
            Assert.True(upBeforeTimeout);
            Assert.True(goneAfterTimeout);
            Assert.Equal(new[] { false, false }, blocked);
            Assert.Equal(1, blockedAlpha);
            Assert.Null(panel.GetComponent<CanvasGroup>());
            Assert.Equal(0.5f, faded.GetComponent<CanvasGroup>().alpha);
            Assert.True(faded.GetComponent<CanvasGroup>().interactable);
            Assert.True(shownOnSelection);
            Assert.Null(Object.FindObjectOfType<BouncingArrow>());
        }
    }
}
