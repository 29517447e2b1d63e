/*
 * Colours the grid slots of every non-road building by road connectivity while RoadEditMode is
 * active, green when connected and grey when not by default. No events are attached until SetGrid
 * supplies a grid. SetGrid detaches before reattaching, so repeated calls do not double the
 * handlers. While the mode is active, a connectivity change on a cell recolours that cell's slots,
 * and leaving the mode unsubscribes and clears every highlight.
 */
using System.Collections.Generic;
using UnityEngine;
using Belsavel.Core;
using Belsavel.CellBoard;
using Belsavel.GameModes;
using Belsavel.Items;
using Belsavel.Game.Items;

namespace Belsavel.Game
{
	public class HighlightGridOnRoadEdit : MonoBehaviour
	{
		[SerializeField] private Color 
			_highlightColorForConnectedBuildings = Color.green;

		[SerializeField] private Color 
			_highlightColorForDisconnectedBuildings = Color.gray;

		private BoardGrid _grid = null;
		private HashSet<GridSlot> _highlightedSlots = new HashSet<GridSlot>();
		
		public void SetGrid(BoardGrid grid)
		{
			DetachEvents();
			_grid = grid;
			AttachEvents();
		}

		void OnDestroy()
		{
			DetachEvents();
		}

		private void AttachEvents()
		{
			GameMode.DidEnterGameModeEvent += HandleDidEnterGameMode;
			GameMode.DidLeaveGameModeEvent += HandleDidLeaveGameMode;
			_grid.OnWillDestroyGrid += HandleOnWillDestroyGrid;
		}

		private void DetachEvents()
		{
			GameMode.DidEnterGameModeEvent -= HandleDidEnterGameMode;
			GameMode.DidLeaveGameModeEvent -= HandleDidLeaveGameMode;

			// The grid is null until the first SetGrid, which calls this method before any grid is
			// set.
			if (_grid != null)
			{
				_grid.OnWillDestroyGrid -= HandleOnWillDestroyGrid;
			}
		}

		private void HandleDidEnterGameMode(System.Type modeType)
		{
			// Only RoadEditMode itself matches, not its subclasses.
			if (modeType == typeof(RoadEditMode))
			{
				AppCell.CellConnectivityChanged += HandleCellConnectivityChanged;
				
				foreach(AppCell cell in CellRegistry.Instance.Cells)
				{
					IAppItem item = ItemFactory.LoadById<IAppItem>(cell.ItemId);
					if (!item.IsValid())
					{
						continue;
					}

					if (item.IsRoad)
					{
						continue;
					}

					HighlightGridSlotForConnectivity(cell);
				}
			}
		}

		private void HandleDidLeaveGameMode(System.Type modeType)
		{
			if (modeType == typeof(RoadEditMode))
			{
				AppCell.CellConnectivityChanged -= HandleCellConnectivityChanged;
				UnhighlightAll();
			}
		}

		private void HandleCellConnectivityChanged(AppCell cell)
		{
			HighlightGridSlotForConnectivity(cell);
		}

		protected void HandleOnWillDestroyGrid()
		{
			_highlightedSlots.Clear();
		}

		private void UnhighlightAll()
		{
			foreach (GridSlot gridSlot in _highlightedSlots)
			{
				gridSlot.UnhighlightSlot();
			}
			
			_highlightedSlots.Clear();
		}

		private void HighlightGridSlotForConnectivity(AppCell cell)
		{
			// Roads are skipped both here and in the entry scan.
			if (cell == null || cell.IsRoad)
			{
				return;
			}

			List<IGridSlot> slotsOccupiedByAppCell = _grid.GetSlotsOccupiedByObject(cell);
			Color highlightColor = _highlightColorForConnectedBuildings;
			
			if (!cell.IsRoadConnected)
			{
				highlightColor = _highlightColorForDisconnectedBuildings;
			}
			
			// Recolouring the same cell reuses its slots, and the set holds each slot once.
			for (int i = 0; i < slotsOccupiedByAppCell.Count; i++)
			{
				_highlightedSlots.Add(slotsOccupiedByAppCell[i] as GridSlot);
				(slotsOccupiedByAppCell[i] as GridSlot).HighlightSlot(highlightColor);
			}
		}
	}
}
