using System;
using System.Collections;
using System.Collections.Generic;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Game.ChangeEvents;
using Belsavel.ThousandAndOne.Math;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// Works out which cells the road network reaches, at the end of a frame in which the cells or
	/// the board changed. Roads lead into town from the edge of the board: a road on the edge is
	/// connected, as is every road beside a connected one, and a building is connected when it
	/// touches a connected road. Changed flags are saved with a road connectivity change event.
	/// </summary>
	public class RoadConnectivity : MonoBehaviour
	{
		public static event Action RoadConnectivityCheckFinishedEvent = delegate { };

		private bool _checkScheduled;

		private void Awake()
		{
			BoardManager.OnInitialCellsAddedToBoard += HandleInitialCellsAdded;
			BoardManager.OnCellAddedToBoard += HandleCellChanged;
			BoardManager.OnCellRemovedFromBoard += HandleCellChanged;
			BoardManager.OnCellTransformDidChange += HandleCellMoved;
			BoardExpansionFeatureModel.OnExpansionAdded += HandleExpansionAdded;
		}

		private void OnDestroy()
		{
			BoardManager.OnInitialCellsAddedToBoard -= HandleInitialCellsAdded;
			BoardManager.OnCellAddedToBoard -= HandleCellChanged;
			BoardManager.OnCellRemovedFromBoard -= HandleCellChanged;
			BoardManager.OnCellTransformDidChange -= HandleCellMoved;
			BoardExpansionFeatureModel.OnExpansionAdded -= HandleExpansionAdded;
		}

		private void HandleInitialCellsAdded(List<Cell> cells)
		{
			ScheduleCheck();
		}

		private void HandleCellChanged(Cell cell)
		{
			ScheduleCheck();
		}

		private void HandleCellMoved(Cell cell, TransformData fromTransform, TransformData toTransform)
		{
			ScheduleCheck();
		}

		private void HandleExpansionAdded(int expansionId)
		{
			ScheduleCheck();
		}

		private void ScheduleCheck()
		{
			if (!_checkScheduled)
			{
				_checkScheduled = true;
				StartCoroutine(CheckAtEndOfFrame());
			}
		}

		private IEnumerator CheckAtEndOfFrame()
		{
			yield return new WaitForEndOfFrame();
			_checkScheduled = false;
			Check();
		}

		private void Check()
		{
			var onBoard = new HashSet<AppCell>();
			foreach (Cell cell in CellRegistry.Instance.Cells)
			{
				if (cell is AppCell)
				{
					onBoard.Add((AppCell)cell);
				}
			}
			var connected = new HashSet<AppCell>();
			var open = new Queue<AppCell>();
			foreach (AppCell cell in onBoard)
			{
				if (cell.IsRoad && IsOnEdge(cell))
				{
					connected.Add(cell);
					open.Enqueue(cell);
				}
			}
			while (open.Count > 0)
			{
				foreach (Cell adjacent in open.Dequeue().GetAdjacentCells())
				{
					AppCell next = adjacent as AppCell;
					if (next != null && onBoard.Contains(next) && connected.Add(next) && next.IsRoad)
					{
						open.Enqueue(next);
					}
				}
			}
			bool changed = false;
			foreach (AppCell cell in onBoard)
			{
				if (cell.IsRoadConnected != connected.Contains(cell))
				{
					cell.IsRoadConnected = connected.Contains(cell);
					changed = true;
				}
			}
			if (changed)
			{
				ChangeEventController.Instance.AddChangeEvent(new UpdateRoadConnectivityChangeEventMessage());
			}
			RoadConnectivityCheckFinishedEvent();
		}

		private static bool IsOnEdge(Cell cell)
		{
			IntRect board = SharedBoard.Instance.BoundingRect;
			foreach (Vector3 position in cell.GetPositionsOccupied())
			{
				IntVector2 point = BoardManager.Instance.GetBoardPoint(position);
				if (point.x == board.x || point.x == board.x + board.width - 1 || point.y == board.y || point.y == board.y + board.height - 1)
				{
					return true;
				}
			}
			return false;
		}
	}
}
