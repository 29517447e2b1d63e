/*
 * Pathfinding and traffic tests on the started board. They place cells at chosen tiles, move or
 * store them, and create PathfindingAgent and Vehicle objects. Then they step frames and check
 * paths, car positions, spawn points and road connection flags. Positions are whole tiles in x and
 * z with y at 0. The start helpers come from StartTests through using static.
 */
using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using Belsavel.GameModes;
using Belsavel.Stubs;
using UnityEngine;
using Xunit;
using static Belsavel.Tests.StartTests;

namespace Belsavel.Tests
{
    public class TrafficTests
    {
        /// <summary>
        /// Works like Bought, but moves the new cell to the given tile before AddItem so that it is
        /// placed there and not at its recommended spot. The assertion fails if that tile cannot
        /// take it.
        /// </summary>
        private static Cell Place(int itemId, Vector3 position)
        {
            Cell cell = null;
            BoardCellFactory.Instance.CreateCell(itemId, created => cell = created);
            cell.transform.position = position;
            Assert.True(cell.AddItem());
            return cell;
        }

        private static PathfindingAgent Agent(Vector3 position)
        {
            var agent = new GameObject("Agent").AddComponent<PathfindingAgent>();
            agent.transform.position = position;
            return agent;
        }

        private static bool OpenFromCorner()
        {
            // Asks whether a path exists from tile (3,0,0) to (3,0,3). In the pathfinder test,
            // buildings at (4,0,0) and (3,0,1) close the corner.
            return PathfindingAgent.PathExists(new Vector3(3, 0, 0), new Vector3(3, 0, 3));
        }

        private static AppCell CellWithId(ulong cellId)
        {
            return (AppCell)CellRegistry.Instance.GetCellById(cellId);
        }

        private static bool IsRoadTile(Vector3 position)
        {
            // Rounds the car's position to the nearest tile. A tile with no cell, or with a cell
            // that is not an AppCell, counts as off road.
            var cell = BoardManager.Instance.GetCellAtPosition(new Vector3(Mathf.Round(position.x), 0, Mathf.Round(position.z))) as AppCell;
            return cell != null && cell.IsRoad;
        }

        [Fact]
        public void ThePathfinderRescansAsTheBoardChangesAndLeadsAgentsAroundBuildingsOrReportsNoWay()
        {
            // The handler is subscribed before StartBoard so that the scans at start-up are
            // counted (two are expected). It is removed at the end because the static event
            // outlives the test.
            int scans = 0;
            System.Action counted = () => scans++;
            BoardPathfinder.OnBoardPathfinderUpdate += counted;
            StartBoard();
            int scansAtStart = scans;
            Vector3[] path = null;
            // The path found must begin at (0,0,4), end at (0,0,7) and pass through no tile with x
            // up to 1 and z from 5 to 6.
            Agent(new Vector3(0, 0, 4)).RequestPathToPosition(new Vector3(0, 0, 7), found => path = found, () => { });
            StandIn.RunFrames(1);

            // Two buildings of item 40 close the corner at (3,0,0), so the agent's request must
            // report that no path exists.
            Cell east = Place(40, new Vector3(4, 0, 0));
            Cell north = Place(40, new Vector3(3, 0, 1));
            StandIn.RunFrames(1);
            bool notFound = false;
            Agent(new Vector3(3, 0, 0)).RequestPathToPosition(new Vector3(3, 0, 3), found => { }, () => notFound = true);
            StandIn.RunFrames(1);
            // Records whether the corner is open after each change: closed at first, open once
            // north moves to (7,0,2), and open again once north returns but east is stored through
            // the market.
            var open = new List<bool> { OpenFromCorner() };
            Assert.True(north.UpdatePosition(new Vector3(7, 0, 2), north.transform.rotation));
            StandIn.RunFrames(1);
            open.Add(OpenFromCorner());
            Assert.True(north.UpdatePosition(new Vector3(3, 0, 1), north.transform.rotation));
            EditedInMarket(east).OnStoreButtonPressed();
            StandIn.RunFrames(2);
            open.Add(OpenFromCorner());
            // (9,0,3) lies past the board's edge until expansion 2 completes, so the same query is
            // false here and true at the end.
            bool pastTheEdge = PathfindingAgent.PathExists(new Vector3(7, 0, 3), new Vector3(9, 0, 3));
            Assert.True(BoardExpansionFeatureModel.CompleteExpansion(2));
            StandIn.RunFrames(2);
            BoardPathfinder.OnBoardPathfinderUpdate -= counted;

            Assert.Equal(2, scansAtStart);
            Assert.Equal(new Vector3(0, 0, 4), path.First());
            Assert.Equal(new Vector3(0, 0, 7), path.Last());
            Assert.DoesNotContain(path, point => point.x <= 1 && point.z >= 5 && point.z <= 6);
            Assert.True(notFound);
            Assert.Equal(new[] { false, true, true }, open);
            Assert.False(pastTheEdge);
            Assert.True(PathfindingAgent.PathExists(new Vector3(7, 0, 3), new Vector3(9, 0, 3)));
            // Six more scans are expected for the six board changes made here: two placements, two
            // moves, one store and one expansion.
            Assert.Equal(scansAtStart + 6, scans);
        }

        [Fact]
        public void CarsSpawnOnRoadsInViewDriveTurnAndQueueAtJunctionsAndEditModesClearThem()
        {
            StartTests.StartGame();
            var spawnedAt = new Dictionary<Vehicle, Vector3>();
            bool turned = false, queued = false, offRoad = false;
            // Checks every car on every one of 900 frames. It stores each car's first position and
            // records whether any car ever pointed at 90 degrees, waited without right of way, or
            // stood off a road tile.
            for (int frame = 0; frame < 900; frame++)
            {
                StandIn.RunFrames(1);
                foreach (Vehicle car in Object.FindObjectsOfType<Vehicle>())
                {
                    if (!spawnedAt.ContainsKey(car))
                    {
                        spawnedAt[car] = car.Position;
                    }
                    // RoundToInt(rotation) % 180 equals 90 only for headings that round to 90 or
                    // 270, that is, a car facing across the starting direction.
                    turned |= Mathf.RoundToInt(car.Rotation) % 180 == 90;
                    queued |= !IntersectionManagerFactory.Instance.HasRightOfWay(car);
                    offRoad |= !IsRoadTile(car.Position);
                }
            }
            int driving = Object.FindObjectsOfType<Vehicle>().Length;
            // Tapping Road in market category 7 enters road editing, which must leave no car after
            // 120 frames. Confirming from the HUD must bring cars back.
            MarketCell(7, "Road").OnItemTapped();
            StandIn.RunFrames(120);
            int whileEditing = Object.FindObjectsOfType<Vehicle>().Length;
            Object.FindObjectOfType<HUDView>().OnRoadEditModeConfirmButtonPressed();
            StandIn.RunFrames(120);

            Assert.Equal(3, driving);
            // Every first position must be one of the four road tiles from (4,0,4) to (4,0,7).
            Assert.All(spawnedAt.Values, point => Assert.Contains(point, new[] { new Vector3(4, 0, 4), new Vector3(4, 0, 5), new Vector3(4, 0, 6), new Vector3(4, 0, 7) }));
            Assert.True(turned);
            Assert.True(queued);
            Assert.False(offRoad);
            Assert.Equal(0, whileEditing);
            Assert.NotEmpty(Object.FindObjectsOfType<Vehicle>());
        }

        [Fact]
        public void ACarAtADeadEndTurnsRoundAndDrivesBack()
        {
            StartBoard();
            var car = Object.Instantiate(Resources.Load<GameObject>("Car")).GetComponent<Vehicle>();
            // Put at (4,0,7), where the road ends. After 150 frames the car must face 180 degrees
            // and be back on x = 4 between z 4 and 6.9.
            car.Position = new Vector3(4, 0, 7);
            StandIn.RunFrames(150);

            car.Despawn();

            Assert.Equal(180, Mathf.RoundToInt(car.Rotation));
            Assert.Equal(4f, car.Position.x, 3);
            Assert.InRange(car.Position.z, 4f, 6.9f);
        }

        [Fact]
        public void CarsLeaveTheViewIntoThePoolAndComeBackFromIt()
        {
            StartTests.StartGame();
            Transform camera = Camera.main.transform;
            // At x = 40 the camera sees no road, so no cars are out. Moving it back to x = 4
            // brings three, and looking away again clears them within two frames.
            camera.position = new Vector3(40, 20, 4);
            StandIn.RunFrames(150);
            int awayFromTheRoads = Object.FindObjectsOfType<Vehicle>().Length;
            camera.position = new Vector3(4, 20, 4);
            StandIn.RunFrames(300);
            int looking = Object.FindObjectsOfType<Vehicle>().Length;
            camera.position = new Vector3(40, 20, 4);
            StandIn.RunFrames(2);
            int lookingAway = Object.FindObjectsOfType<Vehicle>().Length;
            // The TrafficManager's child count is taken while every car is away. An equal count
            // after the cars return means they came back from those children and no new objects
            // were made.
            int made = TrafficManager.Instance.transform.childCount;
            camera.position = new Vector3(4, 20, 4);
            StandIn.RunFrames(300);

            Assert.Equal(new[] { 0, 3, 0 }, new[] { awayFromTheRoads, looking, lookingAway });
            Assert.Equal(3, Object.FindObjectsOfType<Vehicle>().Length);
            Assert.Equal(made, TrafficManager.Instance.transform.childCount);
        }

        [Fact]
        public void RoadsCutOffFromTheEdgeLoseTheirConnectionAndJunctionsAreNoSpawnPoints()
        {
            StartBoard();
            int sent = GameServer.ReceivedChangeEvents.Count;
            AppCell edgeRoad = CellWithId(8);
            // Storing road cell 8 through the market cuts off roads 2, 6, 7, 9 and 10, and the
            // server must receive exactly one connectivity update for it.
            EditedInMarket(edgeRoad).OnStoreButtonPressed();
            StandIn.RunFrames(2);
            bool[] cutOff = new ulong[] { 2, 6, 7, 9, 10 }.Select(id => CellWithId(id).IsRoadConnected).ToArray();
            var events = GameServer.ReceivedChangeEvents.Skip(sent).ToList();
            // A new road at (4,0,7), house 3 moved to (2,0,4) and a road at (3,0,6) reconnect the
            // new road, road 6 and the house, while cell 1 stays cut off.
            AppCell road = (AppCell)Place(10, new Vector3(4, 0, 7));
            AppCell house = CellWithId(3);
            Assert.True(house.UpdatePosition(new Vector3(2, 0, 4), house.transform.rotation));
            Place(10, new Vector3(3, 0, 6));
            StandIn.RunFrames(1);

            Assert.All(cutOff, Assert.False);
            Assert.Single(events.OfType<UpdateRoadConnectivityChangeEventMessage>());
            Assert.True(road.IsRoadConnected && CellWithId(6).IsRoadConnected && house.IsRoadConnected);
            Assert.False(CellWithId(1).IsRoadConnected);
            Assert.True(CellWithId(7).IsFourWayJunctionRoad);
            // Cell 7 is a four-way junction, so it must not be a spawn point, while the new plain
            // road may be one.
            Assert.False(TrafficManager.Instance.IsEligibleForSpawnPoint(CellWithId(7)));
            Assert.True(TrafficManager.Instance.IsEligibleForSpawnPoint(road));
        }
    }
}
