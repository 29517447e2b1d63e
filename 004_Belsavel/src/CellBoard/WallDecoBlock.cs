using System;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Currency;
using Belsavel.Events;
using Belsavel.Items;
using Belsavel.ThousandAndOne.Math;
using UnityEngine;

namespace Belsavel.CellBoard
{
	public interface IWallListener
	{
		void WallTileSwitched(WallBlock oldBlock, WallBlock newBlock);
		void WallDecoAdded(IEditableGridItem deco);
		void WallDecoRemoved(IEditableGridItem deco);
	}

	public interface IWallDataSource
	{
		bool CanSwitchWallTile(int tileId, int originalTileId);
		ItemInstantiator GetItemInstantiator();
	}

	public interface IWallDecoDataSource
	{
		bool IsWallDecoPlacementValid(IGridObject gridObject);
		WallBlock GetProjectedWallWithCoordinates(Vector3 pos, Quaternion rotation);
	}

	/// <summary>
	/// A part of a decoration that acts when the decoration is hung on a wall or taken off it.
	/// </summary>
	public interface IWallDecoration
	{
		void OnParentDecoration(WallBlock wall);
		void OnDeparentDecoration(WallBlock wall);
	}

	/// <summary>
	/// Asks the wall feature for a new wall decoration of the item; the callback gets it once loaded.
	/// </summary>
	public class InstantiateWallDecoItemEvent
	{
		public InstantiateWallDecoItemEvent(int itemId, Action<WallDecoBlock> creationCallback)
		{
			ItemId = itemId;
			CreationCallback = creationCallback;
		}

		public int ItemId { get; private set; }

		public Action<WallDecoBlock> CreationCallback { get; private set; }
	}

	/// <summary>
	/// Asks the wall feature to start the wall edit mode with the item as the wall tile to put up.
	/// </summary>
	public class EnterWallEditModeEvent
	{
		public EnterWallEditModeEvent(int itemId)
		{
			ItemId = itemId;
		}

		public int ItemId { get; private set; }
	}

	/// <summary>
	/// The decorations along the two walls of the board: one slot per wall tile along x, one per
	/// wall tile along z; a decoration covers as many slots as it is wide.
	/// </summary>
	public class WallDecoGrid : MonoBehaviour
	{
		private IGridObject[][] _slots = { new IGridObject[0], new IGridObject[0] };
		private readonly Dictionary<IGridObject, List<KeyValuePair<int, int>>> _placed = new Dictionary<IGridObject, List<KeyValuePair<int, int>>>();

		public void SetupWithBoundingRect(IntRect rect)
		{
			_slots = new[] { new IGridObject[rect.width], new IGridObject[rect.height] };
			_placed.Clear();
		}

		public bool IsObjectPlacementValid(IGridObject gridObject)
		{
			foreach (KeyValuePair<int, int> slot in Slots(gridObject))
			{
				IGridObject[] line = _slots[slot.Key];
				if (slot.Value < 0 || slot.Value >= line.Length || (line[slot.Value] != null && line[slot.Value] != gridObject))
				{
					return false;
				}
			}
			return true;
		}

		public void ObjectPlacedOnGrid(IGridObject gridObject)
		{
			ObjectRemovedFromGrid(gridObject);
			var slots = new List<KeyValuePair<int, int>>();
			foreach (KeyValuePair<int, int> slot in Slots(gridObject))
			{
				if (slot.Value >= 0 && slot.Value < _slots[slot.Key].Length)
				{
					_slots[slot.Key][slot.Value] = gridObject;
					slots.Add(slot);
				}
			}
			_placed[gridObject] = slots;
		}

		public void ObjectRemovedFromGrid(IGridObject gridObject)
		{
			List<KeyValuePair<int, int>> slots;
			if (_placed.TryGetValue(gridObject, out slots))
			{
				foreach (KeyValuePair<int, int> slot in slots)
				{
					if (slot.Value < _slots[slot.Key].Length && _slots[slot.Key][slot.Value] == gridObject)
					{
						_slots[slot.Key][slot.Value] = null;
					}
				}
				_placed.Remove(gridObject);
			}
		}

		/// <summary>
		/// The (wall, slot) pairs the object covers: on the x wall when unturned, else on the z wall.
		/// </summary>
		private static IEnumerable<KeyValuePair<int, int>> Slots(IGridObject gridObject)
		{
			bool alongX = gridObject.GridRotation % 180 == 0;
			int start = alongX ? gridObject.GridPosition.x : gridObject.GridPosition.y;
			int span = alongX ? gridObject.Size.x : gridObject.Size.y;
			for (int i = 0; i < span; i++)
			{
				yield return new KeyValuePair<int, int>(alongX ? 0 : 1, start + i);
			}
		}
	}

	/// <summary>
	/// A decoration hung on a wall tile. The user adds it from the shop or storage onto the wall
	/// nearest where it is put down, moves it to another wall, stores or sells it.
	/// </summary>
	public class WallDecoBlock : MonoBehaviour, IEditableGridItem
	{
		private int _itemId;
		private WallDecorationMessage _wallDecorationMessage;
		private IWallDecoDataSource _dataSource;
		private WallBlock _placementWall;
		private bool _itemRemoved;

		public WallBlock Wall { get; private set; }

		public WallDecorationMessage WallDecorationMessage
		{
			get { return _wallDecorationMessage; }
		}

		public void InitWithData(int itemId, WallDecorationMessage wallDecorationMessage, IWallDecoDataSource dataSource)
		{
			_itemId = itemId;
			_wallDecorationMessage = wallDecorationMessage;
			_dataSource = dataSource;
		}

		public void SetWall(WallBlock wall)
		{
			Wall = wall;
		}

		public void DestroyBlock()
		{
			Destroy(gameObject);
		}

		#region IGridObject
		/// <summary>
		/// The wall it is on, or the wall a placement is being tried on.
		/// </summary>
		private WallBlock PlacementWall
		{
			get { return _placementWall ?? Wall; }
		}

		private bool AlongX
		{
			get { return PlacementWall == null || PlacementWall.Orientation == WallOrientation.Horizontal; }
		}

		/// <summary>
		/// The slot of its wall: the wall's x on an x wall, its z on a z wall.
		/// </summary>
		public IntVector2 GridPosition
		{
			get
			{
				if (PlacementWall == null)
				{
					return IntVector2.Zero;
				}
				Vector3 wallPosition = PlacementWall.transform.localPosition;
				return AlongX ? IntVector2.Of(Mathf.RoundToInt(wallPosition.x), 0) : IntVector2.Of(0, Mathf.RoundToInt(wallPosition.z));
			}
		}

		/// <summary>
		/// The item's size, turned with the wall: its width runs along the wall.
		/// </summary>
		public IntVector2 Size
		{
			get
			{
				IntVector2 size = ItemFactory.LoadById<ICellBoardItem>(_itemId).Size;
				return AlongX ? size : IntVector2.Of(size.y, size.x);
			}
		}

		public int GridRotation
		{
			get { return AlongX ? 0 : 90; }
		}
		#endregion

		#region IEditableGridItem
		public int ItemId
		{
			get { return _itemId; }
		}

		public Transform ObjectTransform
		{
			get { return transform; }
		}

		public bool CanRotateEditableItem()
		{
			return false;
		}

		public void RotateEditableItem()
		{
		}

		public bool IsPlacedInWorld()
		{
			return Wall != null;
		}

		/// <summary>
		/// The wall nearest its own spot: where it is, less the half of its width it hangs past its
		/// wall tile.
		/// </summary>
		private WallBlock ProjectedWall
		{
			get
			{
				Vector3 hangOffset = AlongX ? new Vector3((Size.x - 1) / 2f, 0, 0) : new Vector3(0, 0, (Size.y - 1) / 2f);
				return _dataSource.GetProjectedWallWithCoordinates(transform.position - hangOffset, transform.rotation);
			}
		}

		private bool IsPlacementValidOn(WallBlock wall)
		{
			_placementWall = wall;
			bool isValid = wall != null && _dataSource.IsWallDecoPlacementValid(this);
			_placementWall = null;
			return isValid;
		}

		public bool IsItemPlacementValid()
		{
			return IsPlacementValidOn(ProjectedWall);
		}

		/// <summary>
		/// Hangs a new decoration on the wall nearest it, from storage or bought; false when the spot
		/// is taken or it can be neither unstored nor bought.
		/// </summary>
		public bool AddItem()
		{
			WallBlock wall = ProjectedWall;
			if (IsPlacedInWorld() || !IsPlacementValidOn(wall))
			{
				return false;
			}
			IntVector2 at = ServerPosition(wall);
			if (BoardStorageManager.Instance.HasItem(_itemId))
			{
				BoardStorageManager.Instance.UnstoreItem(_itemId);
				ChangeEventController.Instance.AddChangeEvent(new UnstoreWallDecoChangeEventMessage(at.x, at.y, _itemId, wall.Orientation));
			}
			else
			{
				ICellBoardItem item = ItemFactory.LoadById<ICellBoardItem>(_itemId);
				if (!item.Purchase())
				{
					return false;
				}
				ChangeEventController.Instance.AddChangeEvent(new AddWallDecoChangeEventMessage(at.x, at.y, _itemId, wall.Orientation));
				EventManager.Broadcast(new GainItemEvent(_itemId, 1));
			}
			wall.AddDecoration(this);
			EventManager.Broadcast(new PlaceItemEvent(_itemId));
			return true;
		}

		/// <summary>
		/// After a drag, moves it to the wall nearest where it was dropped; a taken spot, or its own
		/// wall, puts it back.
		/// </summary>
		public bool CommitPosition()
		{
			WallBlock wall = ProjectedWall;
			WallBlock oldWall = Wall;
			if (wall == null || wall == oldWall || !IsPlacementValidOn(wall))
			{
				oldWall.AddDecoration(this);
				return false;
			}
			IntVector2 from = ServerPosition(oldWall), to = ServerPosition(wall);
			ChangeEventController.Instance.AddChangeEvent(new MoveWallDecoChangeEventMessage(from.x, from.y, oldWall.Orientation, to.x, to.y, wall.Orientation, _itemId));
			wall.AddDecoration(this);
			return true;
		}

		public bool CanStoreEditableItem()
		{
			return IsPlacedInWorld() && ItemFactory.LoadById<ICellBoardItem>(_itemId).IsStorable;
		}

		public bool StoreEditableItem()
		{
			if (!CanStoreEditableItem())
			{
				return false;
			}
			IntVector2 at = ServerPosition(Wall);
			ChangeEventController.Instance.AddChangeEvent(new StoreWallDecoChangeEventMessage(at.x, at.y, _itemId, Wall.Orientation));
			BoardStorageManager.Instance.StoreBoardItem(_itemId);
			Wall.RemoveDecoration();
			return true;
		}

		public bool CanSellEditableItem()
		{
			return IsPlacedInWorld() && !ItemFactory.LoadById<ICellBoardItem>(_itemId).IsNonSellable;
		}

		public void SellEditableItem()
		{
			if (!CanSellEditableItem())
			{
				return;
			}
			IntVector2 at = ServerPosition(Wall);
			CurrencyManager.Instance.AddCurrency(ItemFactory.LoadById<ICellBoardItem>(_itemId).SellingPrice, CurrencyType.Coins);
			ChangeEventController.Instance.AddChangeEvent(new SellWallDecoChangeEventMessage(at.x, at.y, _itemId, Wall.Orientation));
			Wall.RemoveDecoration();
		}

		public bool CanSellItemFromStorage()
		{
			return BoardStorageManager.Instance.HasItem(_itemId) && !ItemFactory.LoadById<ICellBoardItem>(_itemId).IsNonSellable;
		}

		public void SellItemFromStorage()
		{
			if (!CanSellItemFromStorage())
			{
				return;
			}
			CurrencyManager.Instance.AddCurrency(ItemFactory.LoadById<ICellBoardItem>(_itemId).SellingPrice, CurrencyType.Coins);
			ChangeEventController.Instance.AddChangeEvent(new SellItemFromStorageChangeEventMessage(_itemId));
			BoardStorageManager.Instance.UnstoreItem(_itemId);
			DestroyBlock();
		}

		public void RemoveItem()
		{
			_itemRemoved = true;
			if (Wall != null)
			{
				Wall.RemoveDecoration();
			}
			else
			{
				DestroyBlock();
			}
		}

		public bool IsItemRemoved()
		{
			return _itemRemoved;
		}
		#endregion

		/// <summary>
		/// The wall's place on the server grid.
		/// </summary>
		private static IntVector2 ServerPosition(WallBlock wall)
		{
			Vector3 position = wall.transform.localPosition.ClientToServerVector();
			return IntVector2.Of(Mathf.RoundToInt(position.x), Mathf.RoundToInt(position.z));
		}
	}
}
