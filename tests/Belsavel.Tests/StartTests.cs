/*
 * Start-up tests, plus the shared helpers that TrafficTests and ViewsTests import with using
 * static. Every test drives the game through StandIn by running frames, then reads models, views
 * and GameServer.ReceivedChangeEvents. Setup goes in a fixed order. ResetScene clears the scene,
 * StartGame adds a GameLoader and runs two frames, and StartBoard runs three more. Bought, Built,
 * BoughtInMarket, MarketCell and EditedInMarket act on that started game. GameServer keeps its
 * received events across tests, so tests count them before acting and read only the later ones
 * through SentAfter.
 */
using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.API;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.GameContext;
using Belsavel.Core.Protobuf;
using Belsavel.Game;
using Belsavel.Items;
using Belsavel.Stubs;
using Belsavel.UI;
using UnityEngine;
using Xunit;

namespace Belsavel.Tests
{
    public class StartTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test in this class begins from a
        /// reset scene, including ChangeEventsWaitForTheLogin, which never starts the game itself.
        /// </summary>
        public StartTests()
        {
            ResetScene();
        }

        /// <summary>
        /// The last test's scene is gone. The market's controller outlives it, so a market left
        /// open is closed first.
        /// </summary>
        internal static void ResetScene()
        {
            if (ShopViewController.Instance.IsShowing)
            {
                ShopViewController.Instance.Dismiss();
            }
            StandIn.Reset();
        }

        internal static void StartGame()
        {
            ResetScene();
            // Adding the GameLoader component is what starts the load. The two frames after it are
            // enough for the login to finish and for queued change events to reach the server, as
            // ChangeEventsWaitForTheLogin checks.
            new GameObject("GameLoader").AddComponent<GameLoader>();
            StandIn.RunFrames(2);
        }

        /// <summary>
        /// The game started, with the board's art loaded.
        /// </summary>
        internal static void StartBoard()
        {
            StartGame();
            StandIn.RunFrames(3);
        }

        /// <summary>
        /// The change events of kind T the server received after the first received ones.
        /// </summary>
        internal static List<T> SentAfter<T>(int received)
        {
            // Runs two frames first so change events queued by the last action reach the server.
            // For example, with received = 5 and eight events on the server, Skip leaves the last
            // three and OfType keeps those of kind T.
            StandIn.RunFrames(2);
            return GameServer.ReceivedChangeEvents.Skip(received).OfType<T>().ToList();
        }

        /// <summary>
        /// A new building of the item, bought and placed at its recommended spot.
        /// </summary>
        internal static Cell Bought(int itemId)
        {
            Cell cell = null;
            // cell is read on the next line, so the callback must already have run; if it has not,
            // cell is still null and AddItem throws.
            BoardCellFactory.Instance.CreateCell(itemId, created => cell = created);
            // AddItem returns whether the placement succeeded, and a failed placement stops the
            // test here instead of later.
            Assert.True(cell.AddItem());
            return cell;
        }

        /// <summary>
        /// A new building of the item, bought, placed and finished building.
        /// </summary>
        internal static Cell Built(int itemId)
        {
            Cell cell = Bought(itemId);
            // Moves the clock one second past the item's build time. For a maturity of 120 this
            // sets now + 121, and the three frames let the building notice that it is finished.
            TimeUtils.SetNow(TimeUtils.Now + ItemFactory.LoadById<ICellBoardItem>(itemId).BuildMaturity + 1);
            StandIn.RunFrames(3);
            return cell;
        }

        /// <summary>
        /// The server sends this part of the game context, as it does in a response.
        /// </summary>
        internal static void ServerSends(string key, ProtobufMessage message)
        {
            // Both arrays have length one, so the key and its serialized message stand at the same
            // index, as in a real response.
            GameContextController.Instance.ApplyResponse(new ResponseMessage { modelKeys = new[] { key }, modelValues = new[] { message.Serialize() } });
        }

        /// <summary>
        /// The item bought as the user buys it (the HUD's market button, the tab of its category,
        /// its cell) and placed at its recommended spot; then the market is closed.
        /// </summary>
        internal static Cell BoughtInMarket(int category, int itemId)
        {
            // MarketCell opens the market on the category and finds the cell by the item's display
            // name, and tapping that cell buys the item and places it.
            MarketCell(category, ItemFactory.LoadById<IItem>(itemId).Name).OnItemTapped();
            Object.FindObjectOfType<ShopView>().OnCloseButtonPressed();
            // Takes the last registry cell with this item id, so an earlier building of the same
            // item is not returned.
            return CellRegistry.Instance.Cells.Last(cell => cell.ItemId == itemId);
        }

        /// <summary>
        /// The market's cell of the item named, in the category of the market opened from the HUD.
        /// </summary>
        internal static ShopItemView MarketCell(int category, string name)
        {
            Object.FindObjectOfType<HUDView>().ShopButtonContainer.OnShopButtonPressed();
            // One frame after each press lets the opened view and the category's cells be created
            // before they are looked up.
            StandIn.RunFrames(1);
            Object.FindObjectOfType<ShopView>().OnCategoryTapped(category);
            StandIn.RunFrames(1);
            // Only active cells count, so cells of other categories that are hidden are skipped.
            // Single throws if no active cell, or more than one, shows that name.
            return Object.FindObjectsOfType<ShopItemView>().Single(cell => cell.gameObject.activeInHierarchy && cell.transform.Find("_nameText").GetComponent<FontController>().text == name);
        }

        /// <summary>
        /// The market's view once the user, with the market open, has tapped the item on the board
        /// to edit it.
        /// </summary>
        internal static ShopView EditedInMarket(Component item)
        {
            // The shop button is pressed only when the market is closed, so a market that is
            // already open stays as it is.
            if (!ShopViewController.Instance.IsShowing)
            {
                Object.FindObjectOfType<HUDView>().ShopButtonContainer.OnShopButtonPressed();
                StandIn.RunFrames(1);
            }
            // Ending a tap on the item's TappableObject stands for the user's tap and selects the
            // item for editing in the market.
            item.GetComponent<Belsavel.InputHandling.TappableObject>().TapEnded();
            return Object.FindObjectOfType<ShopView>();
        }

        [Fact]
        public void StartLogsInAndFillsTheModelsFromTheData()
        {
            StartGame();

            // All five values come from the data loaded at start; later tests rely on the same
            // 2500 coins, 40 gems and city hall level 3.
            Assert.True(Singleton<LoginController>.Instance.isLoggedIn);
            Assert.Equal(2500, UserInfo.Instance.Cash);
            Assert.Equal(40, UserInfo.Instance.FavorAmount);
            Assert.Equal(3, AppUserInfo.Instance.CityHallLevel);
            Assert.Equal(12, SharedBoard.Instance.Cells.Count);
        }

        [Fact]
        public void ChangeEventReachesTheServerStampedAndReadBackByItsKey()
        {
            StartGame();
            // Sells cell 4 and runs one frame, after which the server must have stamped the event
            // with version 1 and a time within the last five seconds of TimeUtils.Now.
            ChangeEventController.Instance.AddChangeEvent(new SellCellChangeEventMessage(4));
            StandIn.RunFrames(1);

            var received = Assert.IsType<SellCellChangeEventMessage>(GameServer.ReceivedChangeEvents.Last());
            Assert.Equal(4UL, received.CellChangeEventMessage.cellId);
            Assert.Equal(1u, received.ChangeEventMessage.version);
            Assert.InRange(received.ChangeEventMessage.time, TimeUtils.Now - 5, TimeUtils.Now);
        }

        [Fact]
        public void ChangeEventsWaitForTheLogin()
        {
            // The game is not started, so no login has happened. The event added next must still
            // be waiting after three frames.
            var sent = GameServer.ReceivedChangeEvents.Count;
            ChangeEventController.Instance.AddChangeEvent(new SellCellChangeEventMessage(2));
            StandIn.RunFrames(3);
            Assert.Equal(sent, GameServer.ReceivedChangeEvents.Count);

            // Starting the loader logs in, and within two frames exactly one SellCell event for
            // cell 2 reaches the server.
            new GameObject("GameLoader").AddComponent<GameLoader>();
            StandIn.RunFrames(2);

            Assert.Equal(2UL, GameServer.ReceivedChangeEvents.Skip(sent).OfType<SellCellChangeEventMessage>().Single().CellChangeEventMessage.cellId);
        }

        [Fact]
        public void TurningTheScreenRaisesDeviceOrientationChangedOnceWhileTheSensorStillReadsPortrait()
        {
            StartGame();
            int changes = 0;
            DeviceOrientationEventManager.Instance.DeviceOrientationChanged += () => changes++;
            // Thirty frames let start-up settle, so only changes caused by turning the screen are
            // counted during the following 300 frames.
            StandIn.RunFrames(30);

            Screen.orientation = ScreenOrientation.LandscapeLeft;
            StandIn.RunFrames(300);

            Assert.Equal(1, changes);
        }

        [Fact]
        public void AnimatorStatesRunTheCallbacksAddedThroughTheRelays()
        {
            // Two states linked by the open and close triggers. Only Open carries the relay
            // behaviour, so its enter and exit callbacks fire when the animator moves into and out
            // of Open.
            var controller = new RuntimeAnimatorController();
            controller.AddParameter("open", AnimatorControllerParameterType.Trigger);
            controller.AddParameter("close", AnimatorControllerParameterType.Trigger);
            controller.AddState("Closed", 1f);
            controller.AddState("Open", 1f, ScriptableObject.CreateInstance<StateEnterAndExitEventRelayStateMachineBehaviour>());
            controller.AddTransition("Closed", "Open").When("open", RuntimeAnimatorController.ConditionMode.If);
            controller.AddTransition("Open", "Closed").When("close", RuntimeAnimatorController.ConditionMode.If);
            var view = new GameObject("View");
            view.AddComponent<Animator>().runtimeAnimatorController = controller;
            var adapter = view.AddComponent<AnimatorStateMachineAdapter>();
            string calls = "";
            adapter.AddAnimatorStateCallback("Open", AnimatorStateEventBitmask.StateEnter, () => calls += "enter ");
            adapter.AddAnimatorStateCallback("Open", AnimatorStateEventBitmask.StateExit, () => calls += "exit ");

            StandIn.RunFrames(1);
            adapter.SetTrigger("open");
            StandIn.RunFrames(1);
            Assert.True(adapter.IsInState("Open"));
            adapter.SetTrigger("close");
            StandIn.RunFrames(1);

            // The string records the callbacks in the order they ran, so "enter exit " proves each
            // callback ran once and in that order.
            Assert.Equal("enter exit ", calls);
        }

        [Fact]
        public void SequenceDelayFiresItsTriggerAfterTheDelayForItsSiblingIndex()
        {
            var controller = new RuntimeAnimatorController();
            controller.AddParameter("SetupComplete", AnimatorControllerParameterType.Trigger);
            // The Setup state lasts 10 and carries the delay behaviour that fires SetupComplete.
            // Animation moves to Shown only through that trigger.
            controller.AddState("Setup", 10f, ScriptableObject.CreateInstance<SequenceDelayStateMachineBehaviour>());
            controller.AddState("Shown", 1f);
            controller.AddTransition("Setup", "Shown").When("SetupComplete", RuntimeAnimatorController.ConditionMode.If);
            var parent = new GameObject("List");
            new GameObject("First").transform.SetParent(parent.transform, false);
            // The animated object is the second child, at sibling index 1. The trigger has not
            // fired after five frames but has after ten.
            var item = new GameObject("Second");
            item.transform.SetParent(parent.transform, false);
            var animator = item.AddComponent<Animator>();
            animator.runtimeAnimatorController = controller;

            StandIn.RunFrames(5);
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Setup"));
            StandIn.RunFrames(5);

            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Shown"));
        }
    }
}
