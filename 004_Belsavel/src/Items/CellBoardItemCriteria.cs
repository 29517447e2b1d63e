using Belsavel.Core;

namespace Belsavel.Items
{
	/// <summary>
	/// The rules shared by every cell board item; the game adds its own to them at the start.
	/// </summary>
	public static class CellBoardItemCriteria
	{
		/// <summary>
		/// Met when the user may have the item.
		/// </summary>
		public static readonly AllCriteria<ICellBoardItem> isUnlockedCriteria = new AllCriteria<ICellBoardItem>();
	}
}
