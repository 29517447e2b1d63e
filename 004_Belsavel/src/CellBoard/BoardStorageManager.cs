using System;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using Belsavel.Events;
using Belsavel.Items;
using UnityEngine;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// The user's storage: the items off the board, kept in the board's stored items, and the
	/// storage buildings on the board. Quest tasks hear of each item stored or taken out.
	/// </summary>
	public class BoardStorageManager : Singleton<BoardStorageManager>
	{
		public static event Action OnStorageChanged = delegate { };

		private readonly BoardStorageDataSource _dataSource = new BoardStorageDataSource();

		public BoardStorageDataSource DataSource
		{
			get { return _dataSource; }
		}

		public Dictionary<int, UserItemMessage> UserItems
		{
			get { return _dataSource.StoredUserItems; }
		}

		public int GetNumberInStorage(int itemId)
		{
			UserItemMessage userItem;
			return UserItems.TryGetValue(itemId, out userItem) ? userItem.count : 0;
		}

		public bool HasItem(int itemId)
		{
			UserItemMessage userItem;
			return UserItems.TryGetValue(itemId, out userItem) && userItem.count > 0;
		}

		/// <summary>
		/// Takes one of the item out of storage; false when none is stored.
		/// </summary>
		public bool UnstoreItem(int itemId)
		{
			if (!HasItem(itemId))
			{
				return false;
			}
			if (--UserItems[itemId].count == 0)
			{
				UserItems.Remove(itemId);
			}
			OnStorageChanged();
			EventManager.Broadcast(new UpdateHaveItemEvent(itemId));
			return true;
		}

		public StorageCellBehaviour GetStorageCellForType(int storageType)
		{
			return _dataSource.GetAnyCellWithStorageType(storageType);
		}

		/// <summary>
		/// How many items of the storage type are stored.
		/// </summary>
		public int GetCurrentTotalItemCountForType(int storageType)
		{
			int count = 0;
			foreach (UserItemMessage userItem in UserItems.Values)
			{
				if (StorageTypeForItem(userItem.itemId) == storageType)
				{
					count += userItem.count;
				}
			}
			return count;
		}

		/// <summary>
		/// Whether the storage that holds the item has room for one more.
		/// </summary>
		public bool HasRoomForItem(int itemId)
		{
			int storageType = StorageTypeForItem(itemId);
			return _dataSource.HasUnlimitedCapacityForStorageType(storageType) || GetCurrentTotalItemCountForType(storageType) < _dataSource.GetCapacityForStorageType(storageType);
		}

		private static int StorageTypeForItem(int itemId)
		{
			return GameContextModel<StringToIntDictionaryMessage, BoardStorageTypeMap>.Instance.StorageTypeForItem(ItemFactory.LoadById<ICellBoardItem>(itemId));
		}

		public void StoreBoardItem(int itemId)
		{
			UserItemMessage userItem;
			if (!UserItems.TryGetValue(itemId, out userItem))
			{
				UserItems[itemId] = userItem = new UserItemMessage { itemId = itemId };
			}
			userItem.count++;
			OnStorageChanged();
			EventManager.Broadcast(new UpdateHaveItemEvent(itemId));
		}
	}

	/// <summary>
	/// A storage building on the board: it holds the items of its storage type, up to the capacity
	/// of its item.
	/// </summary>
	public class StorageCellBehaviour : MonoBehaviour
	{
		private Cell _cell;

		public Cell Cell
		{
			get { return _cell; }
		}

		public int StorageType
		{
			get { return _cell.item.StorageType; }
		}

		public int GetCapacity()
		{
			return _cell.item.ItemInfo.StorageCapacity;
		}

		private void Awake()
		{
			_cell = GetComponent<Cell>();
			BoardStorageManager.Instance.DataSource.AddStorageCell(this);
		}

		private void OnDestroy()
		{
			if (BoardStorageManager.IsInstantiated())
			{
				BoardStorageManager.Instance.DataSource.RemoveStorageCell(this);
			}
		}
	}

	/// <summary>
	/// Which storage holds each item ("StorageTypes"): storage types by item category; a category
	/// the map lacks goes to the unlimited storage (0).
	/// </summary>
	public class BoardStorageTypeMap : GameContextModel<StringToIntDictionaryMessage, BoardStorageTypeMap>
	{
		public int StorageTypeForItem(ICellBoardItem item)
		{
			int storageType;
			return Data.data.TryGetValue(item.Category.ToString(), out storageType) ? storageType : BoardStorageDataSource.kInfiniteStorageType;
		}
	}
}
