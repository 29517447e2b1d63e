using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// The user's board, with its cells read as TCell.
	/// </summary>
	public class Board<TCell, TBoard> : GameContextModel<BoardMessage, TBoard> where TCell : class, ICellMessage where TBoard : Board<TCell, TBoard>
	{
		private List<TCell> _cells = new List<TCell>();

		public List<TCell> Cells
		{
			get { return _cells; }
		}

		protected override void HandleDataUpdated(BoardMessage data)
		{
			_cells = data.cells == null ? new List<TCell>() : data.cells.Cast<TCell>().ToList();
		}
	}
}
