using System;
using System.Collections.Generic;
using Belsavel.Game;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// The cells on the board by id, kept in step with the board manager's events.
	/// </summary>
	public class CellRegistry : Singleton<CellRegistry>
	{
		private readonly Dictionary<ulong, Cell> _cells = new Dictionary<ulong, Cell>();

		public IEnumerable<Cell> Cells
		{
			get { return new List<Cell>(_cells.Values); }
		}

		public Cell GetCellById(ulong cellId)
		{
			Cell cell;
			return _cells.TryGetValue(cellId, out cell) && cell != null ? cell : null;
		}

		private void Awake()
		{
			BoardManager.OnInitialCellsAddedToBoard += HandleInitialCellsAdded;
			BoardManager.OnCellAddedToBoard += Register;
			BoardManager.OnCellRemovedFromBoard += Unregister;
			BoardManager.OnBoardWillDestroy += _cells.Clear;
		}

		protected override void OnDestroy()
		{
			BoardManager.OnInitialCellsAddedToBoard -= HandleInitialCellsAdded;
			BoardManager.OnCellAddedToBoard -= Register;
			BoardManager.OnCellRemovedFromBoard -= Unregister;
			BoardManager.OnBoardWillDestroy -= _cells.Clear;
			base.OnDestroy();
		}

		private void HandleInitialCellsAdded(List<Cell> cells)
		{
			cells.ForEach(Register);
		}

		private void Register(Cell cell)
		{
			_cells[cell.CellId] = cell;
		}

		private void Unregister(Cell cell)
		{
			Cell registered;
			if (_cells.TryGetValue(cell.CellId, out registered) && registered == cell)
			{
				_cells.Remove(cell.CellId);
			}
		}
	}

	/// <summary>
	/// Makes the cells the shop and storage put on the board.
	/// </summary>
	public class BoardCellFactory
	{
		private readonly BoardManager _boardManager;

		public BoardCellFactory(BoardManager boardManager)
		{
			_boardManager = boardManager;
		}

		public static BoardCellFactory Instance { get; set; }

		/// <summary>
		/// A new cell of the item at the spot its position finder recommends, not yet added to the
		/// board: the callback gets it, to be added with AddItem.
		/// </summary>
		public void CreateCell(int itemId, Action<Cell> creationCallback)
		{
			_boardManager.CreateCell(itemId, 0, creationCallback);
		}
	}

	public static class CellMessageFactory
	{
		/// <summary>
		/// A new, empty cell message with the given flags.
		/// </summary>
		public static ICellMessage MakeCellMessage(int flags)
		{
			return new AppCellMessage { _baseCell = new CellMessage { flags = flags } };
		}
	}

	/// <summary>
	/// The position finder each item category uses, where it is not the cell's own.
	/// </summary>
	public static class BoardPositionFinderMap
	{
		private static readonly Dictionary<int, Type> _finderTypes = new Dictionary<int, Type>();

		public static void SetFinderTypeForCategory(int category, Type finderType)
		{
			_finderTypes[category] = finderType;
		}

		public static Type GetFinderTypeForCell(Cell cell)
		{
			Type finderType;
			_finderTypes.TryGetValue(cell.item.Category, out finderType);
			return finderType;
		}
	}
}

namespace Belsavel.CellBoard.PositionFinders
{
	/// <summary>
	/// Recommends nothing: the new item stays where it was made.
	/// </summary>
	public class NullBoardPositionFinder : IBoardPositionFinder
	{
		public Belsavel.Core.TransformData? GetRecommendedPointForNewItem(Cell cell, BoardManager boardManager)
		{
			return null;
		}
	}
}
