using System;
using Belsavel.CellBoard;
using Belsavel.Game.Items;
using Belsavel.Items;

namespace Belsavel.Game
{
	/// <summary>
	/// A cell of this game: it knows whether it is a road and whether it reaches one.
	/// </summary>
	public class AppCell : Cell
	{
		public static event Action<AppCell> CellConnectivityChanged = delegate { };

		public AppCellMessage AppCellInfo
		{
			get { return (AppCellMessage)CellInfo; }
		}

		public bool IsRoad
		{
			get { return ItemFactory.LoadById<IAppItem>(ItemId).IsRoad; }
		}

		/// <summary>
		/// Whether the road network reaches the cell; a change is announced.
		/// </summary>
		public bool IsRoadConnected
		{
			get { return AppCellInfo.isConnectedToRoad; }
			set
			{
				if (AppCellInfo.isConnectedToRoad != value)
				{
					AppCellInfo.isConnectedToRoad = value;
					CellConnectivityChanged(this);
				}
			}
		}

		/// <summary>
		/// While building, a cell shows the construction site art for its size, e.g.
		/// "construction_2x2".
		/// </summary>
		public override string DefaultBuildingStatePrefabName(int itemId)
		{
			var size = ItemFactory.LoadById<ICellBoardItem>(itemId).Size;
			return string.Format("construction_{0}x{1}", size.x, size.y);
		}
	}

	/// <summary>
	/// The user's board with the game's cells.
	/// </summary>
	public class AppBoard : Board<AppCellMessage, AppBoard>
	{
	}

	/// <summary>
	/// The user's items on their other boards ("ItemSummaries").
	/// </summary>
	public class AppItemSummaries : Belsavel.Core.GameContextModel<ItemSummariesMessage, AppItemSummaries>
	{
		public System.Collections.Generic.IDictionary<int, int> OtherBoardsItemCount
		{
			get { return Data.otherBoardsItemCount == null ? null : Data.otherBoardsItemCount.data; }
		}
	}
}
