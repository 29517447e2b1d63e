/*
 * Drives the board end to end after StartBoard: each test acts on cells, ground, walls and the
 * market through the same calls a player's input reaches. It then checks the board's state and the
 * change-event messages that reached GameServer. Sent<T> ties the two together: it counts
 * GameServer.ReceivedChangeEvents, runs frames with StandIn so queued work finishes, and returns
 * the newest new message of the wanted type, or null when none arrived. Listeners attached to
 * EventManager or static cell events are removed before each test ends so later tests don't keep
 * feeding them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Initialization;
using Belsavel.DecorationNodes;
using Belsavel.Events;
using Belsavel.Game;
using Belsavel.GameModes;
using Belsavel.Stubs;
using UnityEngine;
using Xunit;
using static Belsavel.Tests.StartTests;

namespace Belsavel.Tests
{
    public class BoardTests
    {
        /// <summary>
        /// Records, in arrival order, each event of type T that EventManager delivers to it; the
        /// test must call DetachFromEvents when done or the list keeps growing in later tests.
        /// </summary>
        private class Heard<T> : IEventListener<T>
        {
            public readonly List<T> Events = new List<T>();

            /// <summary>
            /// Attaching in the constructor means events raised before construction are never seen,
            /// so each test creates its listeners just before the actions it checks.
            /// </summary>
            public Heard()
            {
                AttachToEvents();
            }

            public void OnEventReceived(T eventReceived)
            {
                Events.Add(eventReceived);
            }

            public void AttachToEvents()
            {
                EventManager.AttachListener(this);
            }

            public void DetachFromEvents()
            {
                EventManager.DetachListener(this);
            }
        }

        /// <summary>
        /// Looks up a live cell by its saved id; the ids used here come from the board StartBoard
        /// loads, e.g. 3 is the house saved at (0,0,5) and 2 a road.
        /// </summary>
        private static Cell CellWithId(ulong cellId)
        {
            return CellRegistry.Instance.GetCellById(cellId);
        }

        /// <summary>
        /// Only messages arriving after the count taken here are searched; messages of other types
        /// are skipped, and if several of type T arrive only the last is returned. Assert.Null on
        /// the result therefore proves no such message was sent during the two frames.
        /// </summary>
        private static T Sent<T>()
        {
            int received = GameServer.ReceivedChangeEvents.Count;
            StandIn.RunFrames(2);
            return GameServer.ReceivedChangeEvents.Skip(received).OfType<T>().LastOrDefault();
        }

        /// <summary>
        /// The cell is returned only if CreateCell calls the callback before returning; otherwise
        /// this returns null.
        /// </summary>
        private static Cell NewCell(int itemId)
        {
            Cell cell = null;
            BoardCellFactory.Instance.CreateCell(itemId, created => cell = created);
            return cell;
        }

        [Fact]
        public void TheSavedBoardIsLaidOutCellsGroundAndWalls()
        {
            StartBoard();

            Cell house = CellWithId(3);
            // The saved board holds 12 cells; later tests count from this, e.g. 12 plus three
            // added cells gives 15.
            Assert.Equal(12, CellRegistry.Instance.Cells.Count());
            Assert.Equal(new Vector3(0, 0, 5), house.transform.localPosition);
            Assert.NotNull(house.item.LoadedItem);
            Assert.Equal(new Vector3(2, 2, 2), house.GetComponent<BoxCollider>().size);
            Assert.Equal(90, Mathf.RoundToInt(CellWithId(4).transform.localEulerAngles.y));
            Assert.False(BoardManager.Instance.IsPositionValid(new Vector3(7, 0, 1)));
            // The saved ground is 64 blocks and the walls 16; completing expansion 2 raises these
            // to 96 and 20.
            Assert.Equal(64, Object.FindObjectsOfType<GroundBlock>().Length);
            Assert.Equal(16, Object.FindObjectsOfType<WallBlock>().Length);
            // Single also proves exactly one wall carries a decoration; it throws on none or
            // several.
            Assert.Equal(80, Object.FindObjectsOfType<WallBlock>().Single(wall => wall.HasDecoration()).GetDecoration().ItemId);
            // Every progress notifier on the board manager must report 1 once the saved board is
            // laid out.
            Assert.All(BoardManager.Instance.GetComponents<IProgressNotifier>(), feature => Assert.Equal(1f, feature.Progress));
        }

        [Fact]
        public void ANewBuildingIsBoughtOrUnstoredAtARecommendedSpot()
        {
            StartBoard();
            var gained = new Heard<GainItemEvent>();
            var spent = new Heard<SpendCoinsOnItemQuestEvent>();
            var placed = new Heard<PlaceItemEvent>();

            // Item 20 is a house, 10 a road and 40 a fountain; NewCell lets the cell pick its own
            // spot, which the next assert expects to be free and next to road cell 2.
            Cell house = NewCell(20);
            Cell road = NewCell(10);
            Assert.True(house.IsItemPlacementValid() && house.IsAdjacentToCell(CellWithId(2)));
            Assert.True(house.AddItem());
            // Sent is read right after the house is added so the add message is the house's; the
            // road's add message comes later and is never read.
            var added = Sent<AddCellChangeEventMessage>();
            Assert.True(road.IsAdjacentToCell(CellWithId(2)));
            Assert.True(road.AddItem());
            Cell fountain = NewCell(40);
            // Item 40 is already in storage, so adding it unstores it: an
            // UnstoreCellChangeEventMessage is sent and no GainItemEvent is raised, yet
            // PlaceItemEvent still fires.
            Assert.True(fountain.AddItem());
            var unstored = Sent<UnstoreCellChangeEventMessage>();

            // Cash is 2500 less 100 for the house, the cost its quest event also reports, and 10
            // for the road; the unstored fountain costs nothing.
            Assert.Equal(2500 - 100 - 10, UserInfo.Instance.Cash);
            Assert.Equal(1, BoardStorageManager.Instance.UserItems[40].count);
            Assert.Equal(house.CellId, added.CellChangeEventMessage.cellId);
            Assert.Equal(20, added.itemId);
            Assert.Equal(40, unstored.itemId);
            Assert.Equal(new[] { 20, 10 }, gained.Events.Select(e => e.ItemId));
            Assert.Equal(100, spent.Events.First().Cost);
            Assert.Equal(new[] { 20, 10, 40 }, placed.Events.Select(e => e.ItemId));
            // 15 is the 12 saved cells plus the house, road and fountain.
            Assert.Equal(15, SharedBoard.Instance.Cells.Count);
            // The shared board keeps the same positions the placed cells show.
            Assert.All(new[] { house, fountain }, cell => Assert.Equal(cell.transform.localPosition, SharedBoard.Instance.GetCellById(cell.CellId).BaseCell.GetPosition()));
            gained.DetachFromEvents();
            spent.DetachFromEvents();
            placed.DetachFromEvents();
        }

        [Fact]
        public void ACellIsMovedAndTurnedAndSnapsBackFromATakenSpot()
        {
            StartBoard();
            Cell house = CellWithId(3);
            // The drag component is driven directly, the way input would move the cell.
            var drag = house.GetComponent<Belsavel.InputHandling.DraggableObject>();

            drag.BeginDrag();
            // A drop on a free spot commits the move and sends one MoveCellChangeEventMessage.
            drag.DragTo(new Vector3(2, 0, 6));
            drag.EndDrag();
            var moved = Sent<MoveCellChangeEventMessage>();
            // Rotating through the market's edit panel sends another move message at the same spot
            // with the new rotation.
            EditedInMarket(house).OnRotateButtonPressed();
            var turned = Sent<MoveCellChangeEventMessage>();
            drag.BeginDrag();
            // (1,0,1) is taken by the city hall, so this drop is refused: nothing is sent and the
            // house snaps back to (2,0,6).
            drag.DragTo(new Vector3(1, 0, 1));
            drag.EndDrag();
            var ontoTheCityHall = Sent<MoveCellChangeEventMessage>();

            Assert.Null(ontoTheCityHall);
            Assert.Equal(new Vector3(2, 0, 6), house.transform.localPosition);
            Assert.Equal(90, Mathf.RoundToInt(house.transform.localEulerAngles.y));
            // The message's x carries the position's z (6) and its z carries the position's x (2).
            Assert.Equal(new[] { 6, 2, 0 }, new[] { moved.x, moved.z, moved.rotation });
            Assert.Equal(new[] { 6, 2, 90 }, new[] { turned.x, turned.z, turned.rotation });
            // The cell's stored info keeps only the committed move and turn, not the refused drop.
            Assert.Equal(new Vector3(2, 0, 6), house.CellInfo.BaseCell.GetPosition());
            Assert.Equal(90, Mathf.RoundToInt(house.CellInfo.BaseCell.GetRotation().eulerAngles.y));
            // After the move (3,0,7) is occupied, while the house's saved spot (0,0,5) is free
            // again.
            Assert.False(BoardManager.Instance.IsPositionValid(new Vector3(3, 0, 7)));
            Assert.True(BoardManager.Instance.IsPositionValid(new Vector3(0, 0, 5)));
        }

        [Fact]
        public void CellsAreStoredSoldAndRemovedButLockedOrUnsellableOnesAreRefused()
        {
            StartBoard();
            var removed = new List<IEditableGridItem>();
            // Subscribed across the whole sequence, so seeing only the road shows storing and
            // selling raise no OnCellRemoved.
            CellEventManager.OnCellRemoved += removed.Add;
            // Reads whether the rotate, store and sell buttons can be pressed and joins the bools
            // with spaces, e.g. "True False False" when only rotating is allowed.
            System.Func<ShopView, string> usable = shop => string.Join(" ", new[] { "_rotateButton", "_storeButton", "_sellButton" }
                .Select(button => shop.transform.Find(button).GetComponent<UnityEngine.UI.Button>().interactable));

            EditedInMarket(CellWithId(3)).OnStoreButtonPressed();
            var stored = Sent<StoreCellChangeEventMessage>();
            ShopView shop = EditedInMarket(CellWithId(5));
            // Opening a cell for editing swaps the shop from its item list to the edit panel;
            // selling swaps it back.
            bool panelShown = shop.transform.Find("_editItemView").gameObject.activeSelf && !shop.transform.Find("_itemListView").gameObject.activeSelf;
            shop.OnSellButtonPressed();
            var sold = Sent<SellCellChangeEventMessage>();
            bool listBack = shop.transform.Find("_itemListView").gameObject.activeSelf && !shop.transform.Find("_editItemView").gameObject.activeSelf;
            // A fresh item-40 cell is sold straight from storage without being placed.
            NewCell(40).SellItemFromStorage();
            var soldFromStorage = Sent<SellItemFromStorageChangeEventMessage>();
            Cell road = CellWithId(2);
            road.RemoveItem();
            // Unsubscribed before the refused cells are opened so nothing later can add to the
            // list.
            CellEventManager.OnCellRemoved -= removed.Add;
            // Cells 4 and 11 can only be rotated; their store and sell buttons stay disabled.
            string[] refused = { usable(EditedInMarket(CellWithId(4))), usable(EditedInMarket(CellWithId(11))) };
            StandIn.RunFrames(1);

            Assert.True(panelShown && listBack);
            Assert.Equal(new[] { "True False False", "True False False" }, refused);

            Assert.Equal(3UL, stored.CellChangeEventMessage.cellId);
            Assert.Equal(5UL, sold.CellChangeEventMessage.cellId);
            Assert.Equal(40, soldFromStorage.itemId);
            // Two sales pay 25 each, the fountain on the board and the one from storage; storing
            // the house and removing the road pay nothing.
            Assert.Equal(2500 + 25 + 25, UserInfo.Instance.Cash);
            // The stored house is counted in storage under item 20.
            Assert.Equal(1, BoardStorageManager.Instance.UserItems[20].count);
            Assert.Equal(1, BoardStorageManager.Instance.UserItems[40].count);
            Assert.Equal(new IEditableGridItem[] { road }, removed);
            // Cells 2, 3 and 5 are gone, leaving 9 of the 12 saved cells in id order.
            Assert.Equal(new ulong[] { 1, 4, 6, 7, 8, 9, 10, 11, 12 }, SharedBoard.Instance.Cells.Select(cell => cell.BaseCell.cellId));
            Assert.Equal(9, CellRegistry.Instance.Cells.Count(cell => cell != null));
            // Storing the house freed its saved spot.
            Assert.True(BoardManager.Instance.IsPositionValid(new Vector3(0, 0, 5)));
        }

        [Fact]
        public void ANewBuildingFinishesByItselfOrSoonerForGemsUnlessTheyAreShort()
        {
            StartBoard();
            var finalized = new List<Cell>();
            // Each finalized building is added to the list in the order the event reports it.
            S8Event<Cell> buildingFinalized = Cell.CellBuildingFinalized;
            buildingFinalized += finalized.Add;
            Cell waiting = NewCell(20);
            waiting.AddItem();
            Cell hurried = NewCell(20);
            hurried.AddItem();
            // Three frames let both new houses load; while building they show the construction
            // art.
            StandIn.RunFrames(3);
            Assert.Equal("construction_2x2", waiting.item.LoadedItem.name);

            // Thirty seconds in, speeding up the second house succeeds for a prorated 2 gems, read
            // from its message.
            TimeUtils.SetNow(TimeUtils.Now + 30);
            Assert.True(hurried.GetComponent<CellBuildingBehaviour>().FertilizeBuilding());
            var fertilized = Sent<FertilizeBuildingChangeEventMessage>();
            // With one gem the first house can't be sped up; the refusal spends nothing and it
            // stays under construction.
            UserInfo.Instance.FavorAmount = 1;
            Assert.False(waiting.GetComponent<CellBuildingBehaviour>().FertilizeBuilding());
            StandIn.RunFrames(3);
            Assert.True(waiting.IsBeingBuilt());
            // Another 31 seconds, 61 in all, lets the first house finish without gems.
            TimeUtils.SetNow(TimeUtils.Now + 31);
            StandIn.RunFrames(3);
            buildingFinalized -= finalized.Add;

            // The sped-up house is finalized first, the other after the clock passes its build
            // time.
            Assert.Equal(new[] { hurried, waiting }, finalized);
            Assert.Equal(2, fertilized.proratedFertilizedCost);
            Assert.Equal(1, UserInfo.Instance.FavorAmount);
            Assert.Equal("item_20", waiting.item.LoadedItem.name);
            // Finishing loads the item's own art and removes CellBuildingBehaviour from the cell.
            Assert.Null(waiting.GetComponent<CellBuildingBehaviour>());
        }

        [Fact]
        public void ACompletedExpansionGrowsTheGridTheGroundAndTheWalls()
        {
            StartBoard();
            // (9,0,3) lies outside the grid until expansion 2 is complete.
            Assert.False(BoardManager.Instance.IsPositionValid(new Vector3(9, 0, 3)));

            Assert.True(BoardExpansionFeatureModel.CompleteExpansion(2));
            var finished = Sent<Belsavel.Game.ChangeEvents.ClickToFinishExpansionChangeEventMessage>();
            // More frames pass before checking the grown grid, ground and walls.
            StandIn.RunFrames(2);

            Assert.Equal(2, finished.expansionId);
            // A second completion of the same expansion is refused.
            Assert.False(BoardExpansionFeatureModel.CompleteExpansion(2));
            Assert.True(BoardManager.Instance.IsPositionValid(new Vector3(9, 0, 3)));
            // Ground grows from 64 to 96 blocks and walls from 16 to 20, and the board's center
            // moves to (6,4).
            Assert.Equal(new Vector2(6, 4), SharedBoard.Instance.Center);
            Assert.Equal(96, Object.FindObjectsOfType<GroundBlock>().Length);
            Assert.Equal(20, Object.FindObjectsOfType<WallBlock>().Length);
            Assert.Equal(1f, BoardManager.Instance.GetComponent<BoardWallFeature>().Progress);
        }

        [Fact]
        public void TheMarketLaysGroundAndWallTilesWhereTappedAndHangsANewWallDecorationWhereItIsLetGo()
        {
            StartBoard();
            // Tapping a market tile arms it; the next tapped ground block receives it.
            MarketCell(7, "Paving").OnItemTapped();
            // Single picks the block at grid (2,3) and throws if no such block exists.
            Object.FindObjectsOfType<GroundBlock>().Single(tile => tile.GridX == 2 && tile.GridZ == 3).GetComponent<Belsavel.InputHandling.TappableObject>().TapEnded();
            var groundTile = Sent<PlaceGroundTileChangeEventMessage>();
            MarketCell(7, "Stone Wall").OnItemTapped();
            WallBlock[] walls = Object.FindObjectsOfType<WallBlock>();
            // The saved clock decoration (item 80) is kept so it can be dragged later.
            WallDecoBlock clock = walls.Single(wall => wall.HasDecoration()).GetDecoration();
            walls.Single(wall => wall.transform.localPosition == new Vector3(3, 0, -0.5f)).GetComponent<Belsavel.InputHandling.TappableObject>().TapEnded();
            var wallTile = Sent<Belsavel.Game.ChangeEvents.PlaceWallTileChangeEventMessage>();

            // Taps the banner in the market, waits a frame for its block to appear, finds the only
            // decoration not yet placed in the world, and drops it at the given spot.
            System.Func<Vector3, WallDecoBlock> bannerLetGoAt = spot =>
            {
                MarketCell(7, "Banner").OnItemTapped();
                StandIn.RunFrames(1);
                WallDecoBlock banner = Object.FindObjectsOfType<WallDecoBlock>().Single(deco => !deco.IsPlacedInWorld());
                var drag = banner.GetComponent<Belsavel.InputHandling.DraggableObject>();
                drag.BeginDrag();
                drag.DragTo(spot);
                drag.EndDrag();
                return banner;
            };
            // The banner dropped at x 5.5 hangs on wall 5, as its add message shows.
            WallDecoBlock hung = bannerLetGoAt(new Vector3(5.5f, 0, -0.5f));
            var added = Sent<AddWallDecoChangeEventMessage>();
            // Dropping onto the clock's spot is refused: no add message and the banner object is
            // destroyed.
            WallDecoBlock ontoTheClock = bannerLetGoAt(new Vector3(2.5f, 0, -0.5f));
            Assert.Null(Sent<AddWallDecoChangeEventMessage>());
            var clockDrag = clock.GetComponent<Belsavel.InputHandling.DraggableObject>();
            Vector3 clockAt = clock.transform.position;
            clockDrag.BeginDrag();
            // Wall 5 holds the banner now, so the clock's move is refused and it returns to
            // clockAt with nothing sent.
            clockDrag.DragTo(new Vector3(5, 0, -0.5f));
            clockDrag.EndDrag();
            Assert.Null(Sent<MoveWallDecoChangeEventMessage>());
            Assert.Equal(clockAt, clock.transform.position);
            clockDrag.BeginDrag();
            // Wall 4 is free, so this move commits, reported as z 2 to newZ 4.
            clockDrag.DragTo(new Vector3(4, 0, -0.5f));
            clockDrag.EndDrag();
            var moved = Sent<MoveWallDecoChangeEventMessage>();
            // Storing the hung banner sends its wall index and returns item 81 to storage.
            EditedInMarket(hung).OnStoreButtonPressed();
            var stored = Sent<StoreWallDecoChangeEventMessage>();

            Assert.Equal(new[] { 61, 2, 3 }, new[] { groundTile.tileId, groundTile.x, groundTile.z });
            Assert.Equal(61, SharedBoard.Instance.Ground.groundBlocks[0].GetTileId(2, 3));
            // Laying tile 61 takes it out of storage.
            Assert.False(BoardStorageManager.Instance.HasItem(61));
            Assert.Equal(new[] { 71, 0, 3 }, new[] { wallTile.itemId, wallTile.x, wallTile.z });
            Assert.Equal(71, SharedBoard.Instance.Walls.walls[3].itemId);
            Assert.Equal(new[] { 1, 1 }, new[] { BoardStorageManager.Instance.UserItems[60].count, BoardStorageManager.Instance.UserItems[70].count });
            Assert.Equal(2500 - 12 - 40, UserInfo.Instance.Cash);
            Assert.Equal(new[] { 0, 5, 81 }, new[] { added.x, added.z, added.itemId });
            // == uses Unity's null check, true for a destroyed object, which Assert.Null would not
            // detect.
            Assert.True(ontoTheClock == null);
            Assert.Equal(new[] { 2, 4 }, new[] { moved.z, moved.newZ });
            Assert.Equal(80, SharedBoard.Instance.Walls.walls[4].decoration.itemId);
            Assert.Null(SharedBoard.Instance.Walls.walls[2].decoration);
            Assert.Equal(5, stored.z);
            Assert.Equal(1, BoardStorageManager.Instance.UserItems[81].count);
        }

        [Fact]
        public void PickingARoadLaysItInRoadEditingUntilTheHUDConfirms()
        {
            StartBoard();
            MarketCell(7, "Road").OnItemTapped();
            var laid = Sent<AddCellChangeEventMessage>();
            // Picking a road switches to RoadEditMode and pushes the matching HUD state at once.
            bool editing = GameMode.IsActive(typeof(RoadEditMode)) && HUDStack.Instance.GetCurrentState<HUDStack.State>() == HUDStack.State.RoadEditMode;
            // Five frames let the HUD animator reach its RoadEditMode state.
            StandIn.RunFrames(5);
            bool layout = Object.FindObjectOfType<HUDView>().GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("RoadEditMode");
            // A second road is tapped before confirming; the confirm ends road editing, restores
            // LocalBoardMode, drops the HUD state and closes the shop.
            MarketCell(7, "Road").OnItemTapped();
            Object.FindObjectOfType<HUDView>().OnRoadEditModeConfirmButtonPressed();
            StandIn.RunFrames(1);

            Assert.True(editing);
            Assert.True(layout);
            Assert.Equal(10, laid.itemId);
            Assert.True(CellRegistry.Instance.GetCellById(laid.CellChangeEventMessage.cellId).IsAdjacentToCell(CellWithId(2)));
            Assert.True(GameMode.IsActive(typeof(LocalBoardMode)));
            Assert.DoesNotContain(HUDStack.State.RoadEditMode, HUDStack.Instance.GetStateList<HUDStack.State>());
            Assert.False(ShopViewController.Instance.IsShowing);
        }

        [Fact]
        public void EditModesTintTheGridAndSwapTheMaterialsOfTheCellBeingEdited()
        {
            StartBoard();
            var grid = (BoardGrid)BoardManager.Instance.Grid;
            var house = (AppCell)CellWithId(3);
            // Returns a slot's highlight color as text, or "none" when the slot is not
            // highlighted.
            System.Func<int, int, string> tint = (x, z) => grid.GetSlot(IntVector2.Of(x, z)).IsHighlighted ? grid.GetSlot(IntVector2.Of(x, z)).HighlightColor.ToString() : "none";

            MarketCell(7, "Road").OnItemTapped();
            // Read before the house is marked road-connected: its slot shows gray.
            string disconnected = tint(1, 6);
            // Once connected, the same slot turns green; (4,4) stays unhighlighted.
            house.IsRoadConnected = true;
            string[] roadEdit = { disconnected, tint(1, 6), tint(4, 4) };
            // The empty array typed for BusinessContainerEditMode enables that mode; there only
            // (1,6) is tinted gray.
            GameModeManager.Instance.EnableGameMode(new IGameModeListener<BusinessContainerEditMode>[0]);
            string[] containerEdit = { tint(1, 6), tint(7, 1), tint(4, 4) };
            // Returning to the initial mode clears every checked tint.
            GameModeManager.Instance.EnableInitialGameMode();

            var materials = house.GetComponent<CellMaterialState>();
            Renderer body = house.item.LoadedItem.transform.Find("Body").GetComponent<Renderer>();
            var looks = new List<string>();
            // Selecting the house gives it the pulsing state on its normal shader.
            Belsavel.InputHandling.SelectionManager.Instance.SelectObject(house.gameObject);
            looks.Add(materials.CurrentStateKey + " " + body.sharedMaterial.shader.name);
            // Dragging onto the taken (1,0,1) swaps in the invalid-location shader; deselecting
            // restores the default.
            house.GetComponent<Belsavel.InputHandling.DraggableObject>().DragTo(new Vector3(1, 0, 1));
            looks.Add(materials.CurrentStateKey + " " + body.sharedMaterial.shader.name);
            Belsavel.InputHandling.SelectionManager.Instance.Deselect();
            looks.Add(materials.CurrentStateKey + " " + body.sharedMaterial.shader.name);

            Assert.Equal(new[] { Color.gray.ToString(), Color.green.ToString(), "none" }, roadEdit);
            Assert.Equal(new[] { Color.gray.ToString(), "none", "none" }, containerEdit);
            Assert.Equal("none", tint(1, 6));
            Assert.Equal(new[] { "Pulsing Mobile/Diffuse", "InvalidLocation Custom/InvalidLocation", "Default Mobile/Diffuse" }, looks);
        }

        [Fact]
        public void ItemsAreCountedOnAndOffTheBoardAndStorageHoldsWhatItsBuildingsAllow()
        {
            StartBoard();
            ICellBoardUtils utils = CellBoardUtilsFactory.Instance.GetCellBoardUtils();
            // Two more cells are added before counting so the counts include fresh cells.
            NewCell(20).AddItem();
            NewCell(50).AddItem();
            StandIn.RunFrames(2);
            BoardStorageDataSource storage = BoardStorageManager.Instance.DataSource;

            Assert.IsType<AppCellBoardUtils>(utils);
            // Counts are per item id; a missing key means the item is neither on the board nor
            // stored.
            Assert.Equal(new Dictionary<int, int> { { 1, 1 }, { 10, 12 }, { 20, 3 }, { 30, 1 }, { 40, 3 }, { 50, 1 }, { 51, 1 }, { 52, 1 }, { 61, 1 }, { 80, 1 }, { 130, 1 } }, utils.GetOnAndOffBoardItemCounts());
            // Storage types 1 and 2 each hold 50, while the infinite type reports 1000000.
            Assert.Equal(new[] { 50, 1000000, 50 }, new[] { storage.GetCapacityForStorageType(1), storage.GetCapacityForStorageType(BoardStorageDataSource.kInfiniteStorageType), storage.GetCapacityForStorageType(2) });
            Assert.Equal(1, CellWithId(5).item.StorageType);
        }

        [Fact]
        public void RefusedChangesLeaveTheCoinsTheStorageAndTheBoardAsTheyWere()
        {
            StartBoard();
            // Only 5 coins are left, so purchases that need more must be refused.
            UserInfo.Instance.Cash = 5;
            // Any change event sent by the refused calls would raise this count.
            int sent = GameServer.ReceivedChangeEvents.Count;
            // Expansion 2 is made to mature 100 seconds ahead, so it can't be completed yet.
            SharedBoard.Instance.UserExpansion(2).matureTime = TimeUtils.Now + 100;

            Assert.False(NewCell(30).AddItem());
            Assert.False(BoardExpansionFeatureModel.CompleteExpansion(2));
            Assert.False(BoardExpansionFeatureModel.CompleteExpansion(3));
            // Switching a ground tile for the same tile is refused, while 61 to 60 passes; both
            // calls only check and change nothing.
            Assert.False(BoardManager.Instance.GetComponent<BoardGround>().CanSwitchGroundTile(60, 60));
            Assert.True(BoardManager.Instance.GetComponent<BoardGround>().CanSwitchGroundTile(61, 60));
            // Swapping wall tile 71 for 70 is refused by the check.
            Assert.False(BoardManager.Instance.GetComponent<BoardWallFeature>().CanSwitchWallTile(71, 70));
            StandIn.RunFrames(2);
            // Two frames pass and the count stays put, proving the refused calls queued no change
            // events.
            Assert.Equal(sent, GameServer.ReceivedChangeEvents.Count);
            Assert.Equal(5, UserInfo.Instance.Cash);
            Assert.Equal(12, SharedBoard.Instance.Cells.Count);
        }

        [Fact]
        public void DecorationNodesOfABuildingTakeArtFromTheDataOrTheUsersChoiceAndCarsTakeCarArt()
        {
            StartBoard();
            // Names the first art object under the fountain's Figure node, the art the node
            // currently shows.
            System.Func<string> fountainFigure = () => CellWithId(5).item.LoadedItem.transform.Find("Figure").GetChild(0).name;
            string picked = fountainFigure();
            // The saved board is reread and edited so the fountain's node 0 asks for the figure it
            // isn't showing now.
            var board = DataReader.Read<BoardMessage>(Path.Combine(GameServer.DataFolder, "models", "Board.json"));
            board.cells.Single(cell => cell.BaseCell.cellId == 5).userDefinedNodesMessage = new UserDefinedNodesMessage
            {
                values = new[] { new UserDefinedNodeMessage { nodeIndex = 0, nodeId = picked.StartsWith("fountain_swan") ? 4 : 3 } }
            };
            // Resending the board from the server applies the user's node choice to the live
            // fountain.
            ServerSends("Board", board);
            StandIn.RunFrames(2);
            string chosen = fountainFigure();
            Vehicle car = null;
            // Waits up to 300 frames for a vehicle to spawn; if none does, car stays null and the
            // last assert throws.
            for (int frame = 0; car == null && frame < 300; frame++)
            {
                StandIn.RunFrames(1);
                car = Object.FindObjectOfType<Vehicle>();
            }
            // One more frame lets the vehicle's art load under its ArtNode.
            StandIn.RunFrames(1);

            Assert.StartsWith("fountain_", picked);
            Assert.StartsWith(picked.StartsWith("fountain_swan") ? "fountain_fish" : "fountain_swan", chosen);
            Assert.StartsWith("car_", car.GetComponent<VehicleArtLoader>().ArtNode.GetChild(0).name);
        }

        [Fact]
        public void ACellWithoutAFinderOfItsOwnTakesItsCategorysOrNone()
        {
            StartBoard();
            // Builds an AppCell with only an item id, so its position finder comes from defaults
            // rather than the factory.
            System.Func<int, Cell> bareCell = itemId =>
            {
                var cell = new GameObject("Cell").AddComponent<AppCell>();
                cell.item = cell.gameObject.AddComponent<AppCellItem>();
                cell.item.SetItemId(itemId);
                return cell;
            };

            // Road item 10 falls back to its category's same-category finder, while item 40 gets
            // the null finder.
            Assert.IsType<Belsavel.CellBoard.PositionFinders.BoardPositionFinderSameCategoryCell>(bareCell(10).BoardPositionFinder);
            Assert.IsType<Belsavel.CellBoard.PositionFinders.NullBoardPositionFinder>(bareCell(40).BoardPositionFinder);
            // A factory-made item-40 cell carries a road-connection finder of its own.
            Assert.IsType<Belsavel.Game.CellBoard.PositionFinders.BoardPositionFinderRoadConnection>(NewCell(40).BoardPositionFinder);
        }
    }
}
