/*
 * Greys out the grid slots of buildings that cannot go into the container being edited, while a
 * container edit mode is active. Entering a mode that subclasses ContainerEditMode subscribes to
 * its mode-change event. Each change clears the previous highlights and re-scans every registered
 * cell, and leaving the mode unsubscribes and clears them. Highlighted slots are tracked in a set
 * so they can be unhighlighted later, and the set is emptied without unhighlighting when the grid
 * is about to be destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.InputHandling;
using Belsavel.GameModes;
using Belsavel.Items;
using Belsavel.Library;
using Belsavel.Game.Items;

namespace Belsavel.Game
{
	public class HighlightGridOnContainerEdit : MonoBehaviour
	{
		[SerializeField] 
		private Color _highlightColorForUncontainableBuildings = Color.gray;

		private HashSet<GridSlot> _highlightedSlots;
		private BoardGrid _grid = new BoardGrid();
		
		public void SetGrid(BoardGrid grid)
		{
			_grid = grid;
		}
		
		void Awake()
		{
			_highlightedSlots = new HashSet<GridSlot>();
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
			_grid.OnWillDestroyGrid -= HandleOnWillDestroyGrid; 
		}

		private void HandleDidEnterGameMode(Type modeType)
		{
			// IsSubclassOf is false for ContainerEditMode itself, so only its subclasses start
			// highlighting.
			if (modeType.IsSubclassOf(typeof(ContainerEditMode)))
			{
				ContainerEditMode.ContainerModeChanged += HighlightAllGridSlotsForContainerMode;
			}
		}

		private void HandleDidLeaveGameMode(Type modeType)
		{
			if (modeType.IsSubclassOf(typeof(ContainerEditMode)))
			{
				ContainerEditMode.ContainerModeChanged -= HighlightAllGridSlotsForContainerMode;
				UnhighlightAll();
			}
		}

		protected void HandleOnWillDestroyGrid()
		{
			// The slots are about to go away, so they are only forgotten, not unhighlighted.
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

		private void HighlightCell(AppCell cell)
		{
			List<IGridSlot> slotsOccupiedByAppCell = _grid.GetSlotsOccupiedByObject(cell);
			for (int i = 0; i < slotsOccupiedByAppCell.Count; i++)
			{
				_highlightedSlots.Add(slotsOccupiedByAppCell[i] as GridSlot);
				(slotsOccupiedByAppCell[i] as GridSlot).HighlightSlot(_highlightColorForUncontainableBuildings);
			}
		}
		
		private bool ShouldHighlightGridSlot(AppCell cell, ContainerEditMode.ContainerMode containerMode)
		{
			// Invalid items and roads are never highlighted.
			IAppItem cellItem = ItemFactory.LoadById<IAppItem>(cell.ItemId);
			if (!cellItem.IsValid())
			{
				return false;
			}

			if (cellItem.IsRoad)
			{
				return false;
			}
			
			// Only a house that is not in its build state counts as a house for the mode checks.
			bool cellIsHouse = cellItem.IsHouse && !cell.IsInBuildState;
			bool cellIsMasteredBusiness = cell.AppCellInfo.IsMastered();
			bool cellSelected = Singleton<SelectionManager>.Instance.IsSelected(cell.gameObject);

			// We don't highlight cells that are selected, they're already special
			if (cellSelected)
			{
				return false;
			}
			else if (containerMode == ContainerEditMode.ContainerMode.House)
			{
				// House mode greys out everything but finished houses, including houses still
				// being built.
				return !cellIsHouse;
			}
			else if (containerMode == ContainerEditMode.ContainerMode.Business)
			{
				// Business mode greys out every cell whose business is not mastered.
				return !cellIsMasteredBusiness;
			}
			else if (containerMode == ContainerEditMode.ContainerMode.Combined)
			{
				// Combined mode greys out cells that are neither a finished house nor a mastered
				// business.
				return !(cellIsMasteredBusiness || cellIsHouse);
			}

			// Any other container mode highlights nothing.
			return false;
		}
		
		private void HighlightAllGridSlotsForContainerMode(ContainerEditMode.ContainerMode containerMode)
		{
			UnhighlightAll();
			
			foreach(AppCell cell in CellRegistry.Instance.Cells)
			{
				if (ShouldHighlightGridSlot(cell, containerMode))
				{
					HighlightCell(cell);
				}
			}
		}
	}
}
