using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Events;
using Belsavel.Game;
using Belsavel.Items;
using Belsavel.ThousandAndOne.Math;
using UnityEngine;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// The user's board, with its cells read as TCell: the area it covers (its starting area and
	/// the expansions the user completed), its ground, walls and stored items. Positions and
	/// rectangles are on the board (client) axes; the messages keep them on the server grid.
	/// </summary>
	public class Board<TCell, TBoard> : GameContextModel<BoardMessage, TBoard> where TCell : class, ICellMessage where TBoard : Board<TCell, TBoard>
	{
		public IReadOnlyList<TCell> Cells
		{
			get { return (IReadOnlyList<TCell>)Data.cells; }
		}

		public string Description
		{
			get { return Data.description; }
		}

		public Vector3 Position
		{
			get { return Data.position == null ? Vector3.zero : new Vector3(Data.position.x, Data.position.y, Data.position.z); }
		}

		public UserExpansionDictionaryMessage UserExpansions
		{
			get { return Data.userExpansions; }
		}

		public UserItemDictionaryMessage UserItems
		{
			get { return Data.userItems; }
		}

		public GroundMessage Ground
		{
			get { return Data.ground; }
		}

		public WallFeatureMessage Walls
		{
			get { return Data.walls; }
		}

		/// <summary>
		/// The starting area and the area of each completed expansion.
		/// </summary>
		public IntRect[] ValidBoundingRects
		{
			get
			{
				var rects = new List<IntRect> { new IntRect(Data.z, Data.x, Data.height, Data.width) };
				SharedExpansionList expansions = SharedExpansionList.Instance;
				foreach (KeyValuePair<int, UserExpansionMessage> userExpansion in Data.userExpansions.data)
				{
					IExpansionMessage expansion = expansions == null ? null : expansions.GetExpansionById(userExpansion.Key);
					if (expansion != null && userExpansion.Value.IsComplete())
					{
						rects.Add(expansion.BaseExpansion.GetIntBoundingRect());
					}
				}
				return rects.ToArray();
			}
		}

		/// <summary>
		/// The smallest rectangle holding every valid area.
		/// </summary>
		public IntRect BoundingRect
		{
			get
			{
				IntRect[] rects = ValidBoundingRects;
				int xMin = rects.Min(r => r.x), yMin = rects.Min(r => r.y);
				int xMax = rects.Max(r => r.x + r.width), yMax = rects.Max(r => r.y + r.height);
				return new IntRect(xMin, yMin, xMax - xMin, yMax - yMin);
			}
		}

		/// <summary>
		/// The middle of the bounding rectangle, e.g. (4, 4) for an 8 by 8 board at the origin.
		/// </summary>
		public Vector2 Center
		{
			get
			{
				IntRect rect = BoundingRect;
				return new Vector2(rect.x + rect.width / 2f, rect.y + rect.height / 2f);
			}
		}

		public UserExpansionMessage UserExpansion(int expansionId)
		{
			UserExpansionMessage expansion;
			Data.userExpansions.data.TryGetValue(expansionId, out expansion);
			return expansion;
		}

		public TCell GetCellById(ulong cellId)
		{
			return Cells.FirstOrDefault(cell => cell.BaseCell.cellId == cellId);
		}

		public TCell[] GetCellsWithItemId(int itemId)
		{
			return Cells.Where(cell => cell.BaseCell.itemId == itemId).ToArray();
		}

		public TCell[] GetCellsWithBaseItemId(int baseItemId)
		{
			return Cells.Where(cell => ItemUpgradeManager.Instance.BaseItemId(cell.BaseCell.itemId) == baseItemId).ToArray();
		}

		/// <summary>
		/// The cells whose item is of the category, and of the subcategory unless that is 0.
		/// </summary>
		public TCell[] GetCellsWithItemCategory(int category, int subcategory)
		{
			return Cells.Where(cell =>
			{
				ICellBoardItem item = ItemFactory.LoadById<ICellBoardItem>(cell.BaseCell.itemId);
				return item.Category == category && (subcategory == 0 || item.SubCategory == subcategory);
			}).ToArray();
		}

		public void AddCell(ICellMessage cell)
		{
			Data.cells.Add((AppCellMessage)cell);
		}

		public void RemoveCell(ulong cellId)
		{
			Data.cells.RemoveAll(cell => cell.BaseCell.cellId == cellId);
		}

		/// <summary>
		/// Puts the item of a placed cell into storage and tells the server; the caller takes the
		/// cell off the board. False when no such cell is placed, it is locked or its item cannot be
		/// stored.
		/// </summary>
		public bool StoreCell(ulong cellId)
		{
			TCell cell = GetCellById(cellId);
			if (cell == null || cell.BaseCell.IsLocked() || !ItemFactory.LoadById<ICellBoardItem>(cell.BaseCell.itemId).IsStorable)
			{
				return false;
			}
			BoardStorageManager.Instance.StoreBoardItem(cell.BaseCell.itemId);
			ChangeEventController.Instance.AddChangeEvent(new StoreCellChangeEventMessage(cellId));
			return true;
		}

		/// <summary>
		/// Records a placed cell's new place and tells the server.
		/// </summary>
		public void SetCellPosition(ulong cellId, Vector3 position, Quaternion rotation)
		{
			CellMessage cell = GetCellById(cellId).BaseCell;
			cell.SetPosition(position);
			cell.SetRotation(rotation);
			ChangeEventController.Instance.AddChangeEvent(new MoveCellChangeEventMessage(cellId, cell.x, cell.z, cell.rotation));
		}

		public bool IsAlreadyPurchasedCell(ulong cellId)
		{
			return GetCellById(cellId) != null;
		}

		/// <summary>
		/// The items the user has bought at least once.
		/// </summary>
		public List<int> UserPurchasedItems
		{
			get { return Data.userPurchasedItems; }
		}

		/// <summary>
		/// The items unlocked for the user ahead of the rest (see CriterionItemIsUnlocked).
		/// </summary>
		public List<int> UserUnlockedItems
		{
			get { return Data.userUnlockedItems; }
		}

		/// <summary>
		/// Remembers that the user has bought the item at least once; quest tasks hear of each
		/// purchase.
		/// </summary>
		public void AddPurchasedItem(int itemId)
		{
			if (!Data.userPurchasedItems.Contains(itemId))
			{
				Data.userPurchasedItems.Add(itemId);
			}
			EventManager.BroadcastEvent(new PurchaseItemEvent(itemId));
		}

		protected override void HandleDataUpdated(BoardMessage data)
		{
			data.cells = data.cells ?? new List<AppCellMessage>();
			data.userExpansions = data.userExpansions ?? new UserExpansionDictionaryMessage();
			data.userItems = data.userItems ?? new UserItemDictionaryMessage();
			data.ground = data.ground ?? new GroundMessage();
			data.ground.groundBlocks = data.ground.groundBlocks ?? new List<GroundBlockMessage>();
			data.walls = data.walls ?? new WallFeatureMessage();
			data.walls.walls = data.walls.walls ?? new List<WallMessage>();
			data.userPurchasedItems = data.userPurchasedItems ?? new List<int>();
			data.userUnlockedItems = data.userUnlockedItems ?? new List<int>();
		}
	}
}
