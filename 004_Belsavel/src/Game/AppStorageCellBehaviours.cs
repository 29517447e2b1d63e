using Belsavel.CellBoard;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// The storage building for materials.
	/// </summary>
	public class AppStorageCellBehaviour : StorageCellBehaviour
	{
		/// <summary>
		/// The first such building on the board, or null.
		/// </summary>
		public static AppStorageCellBehaviour GetDefaultCellBehaviour()
		{
			return Object.FindObjectOfType<AppStorageCellBehaviour>();
		}
	}

	/// <summary>
	/// The storage building for raw goods.
	/// </summary>
	public class RawGoodsStorageCellBehaviour : StorageCellBehaviour
	{
		/// <summary>
		/// The first such building on the board, or null.
		/// </summary>
		public static RawGoodsStorageCellBehaviour GetDefaultCellBehaviour()
		{
			return Object.FindObjectOfType<RawGoodsStorageCellBehaviour>();
		}
	}

	/// <summary>
	/// Item subcategories the game tells apart among stored items.
	/// </summary>
	public static class AppBoardItem
	{
		public enum ItemType
		{
			Material = 1,
			RawGood = 2
		}
	}
}
