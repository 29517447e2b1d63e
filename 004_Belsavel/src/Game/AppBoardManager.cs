using Belsavel.CellBoard;
using Belsavel.Items;

namespace Belsavel.Game
{
	/// <summary>
	/// The game's board manager: after each layout it hands the new grid to the road and container
	/// highlights on the board; a business bought takes its permit.
	/// </summary>
	public class AppBoardManager : BoardManager
	{
		protected override void PurchaseCell(ICellBoardItem cellBoardItem)
		{
			base.PurchaseCell(cellBoardItem);
			PermitManager.Instance.TakePermitForItem(cellBoardItem.ItemId);
		}

		protected override void ReloadData()
		{
			base.ReloadData();
			var grid = (BoardGrid)Grid;
			foreach (HighlightGridOnRoadEdit highlight in GetComponents<HighlightGridOnRoadEdit>())
			{
				highlight.SetGrid(grid);
			}
			foreach (HighlightGridOnContainerEdit highlight in GetComponents<HighlightGridOnContainerEdit>())
			{
				highlight.SetGrid(grid);
			}
		}
	}
}
