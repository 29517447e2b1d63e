using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;

namespace Belsavel.Game
{
	/// <summary>
	/// The game's constants ("AppConstants").
	/// </summary>
	public class AppConstants : GameContextModel<AppConstantsMessage, AppConstants>
	{
		/// <summary>
		/// The orders a business must have completed to reach each mastery level.
		/// </summary>
		public Dictionary<int, int> OrderAmountForMasteryStarSchedule
		{
			get { return Data.orderAmountForMasteryStarSchedule == null ? new Dictionary<int, int>() : Data.orderAmountForMasteryStarSchedule.data; }
		}
	}

	public static class AppCellMessageExtensions
	{
		/// <summary>
		/// A business is mastered once it has completed the orders of the highest mastery level.
		/// </summary>
		public static bool IsMastered(this AppCellMessage cell)
		{
			AppConstants constants = AppConstants.Instance;
			Dictionary<int, int> schedule = constants == null ? null : constants.OrderAmountForMasteryStarSchedule;
			return schedule != null && schedule.Count > 0 && cell.completedOrders >= schedule.Values.Max();
		}
	}

	/// <summary>
	/// Lays out the decoration nodes of a cell's art before the art counts as loaded.
	/// </summary>
	public class AppDecorationNodeBehaviour : UnityEngine.MonoBehaviour
	{
		public void GenerateNodes(System.Action onNodesGenerated)
		{
			onNodesGenerated();
		}
	}

	/// <summary>
	/// The game's board manager: after each layout it hands the new grid to the road and container
	/// highlights on the board.
	/// </summary>
	public class AppBoardManager : Belsavel.CellBoard.BoardManager
	{
		protected override void ReloadData()
		{
			base.ReloadData();
			var grid = (Belsavel.CellBoard.BoardGrid)Grid;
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
