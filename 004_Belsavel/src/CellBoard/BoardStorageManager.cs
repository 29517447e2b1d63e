using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using Belsavel.Events;
using Belsavel.Game;
using Belsavel.Game.Items;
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

		/// <summary>
		/// Puts count of the item into storage.
		/// </summary>
		public void StoreItem(int itemId, int count)
		{
			UserItemMessage userItem;
			if (!UserItems.TryGetValue(itemId, out userItem))
			{
				UserItems[itemId] = userItem = new UserItemMessage { itemId = itemId };
			}
			userItem.count += count;
			OnStorageChanged();
			EventManager.Broadcast(new UpdateHaveItemEvent(itemId));
		}

		/// <summary>
		/// Takes count of the item out of storage; false, taking none, when fewer are stored.
		/// </summary>
		public bool RemoveItem(int itemId, int count)
		{
			UserItemMessage userItem;
			if (count <= 0 || !UserItems.TryGetValue(itemId, out userItem) || userItem.count < count)
			{
				return false;
			}
			if ((userItem.count -= count) == 0)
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

		internal static int StorageTypeForItem(int itemId)
		{
			return GameContextModel<StringToIntDictionaryMessage, BoardStorageTypeMap>.Instance.StorageTypeForItem(ItemFactory.LoadById<ICellBoardItem>(itemId));
		}

		public void StoreBoardItem(int itemId)
		{
			StoreItem(itemId, 1);
		}
	}

	/// <summary>
	/// A storage building on the board: it holds the items of its storage type, up to the capacity
	/// of its item. It is upgraded to its next level once it has the parts, which can be bought
	/// with gems; goods in a limited storage can be discarded.
	/// </summary>
	public class StorageCellBehaviour : MonoBehaviour, ICellBoardItemUpgradeDataSource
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

		public bool IsDiscardingEnabled
		{
			get { return !BoardStorageManager.Instance.DataSource.HasUnlimitedCapacityForStorageType(StorageType); }
		}

		/// <summary>
		/// How many items it holds.
		/// </summary>
		public int CurrentStorageCount
		{
			get { return BoardStorageManager.Instance.GetCurrentTotalItemCountForType(StorageType); }
		}

		/// <summary>
		/// How many kinds of item it holds.
		/// </summary>
		public int CurrentTotalItemCount
		{
			get { return StoredItems.Count; }
		}

		public ConstructablePartList PartsForUpgrade
		{
			get { return new ItemUpgradeModel(_cell.ItemId).PartsForUpgrade; }
		}

		public bool HasUpgrade
		{
			get { return ItemUpgradeManager.Instance.NextLevelItem(_cell.ItemId).IsValid(); }
		}

		/// <summary>
		/// The capacity once upgraded; the current one when there is no upgrade.
		/// </summary>
		public int UpgradeCapacity
		{
			get { return HasUpgrade ? ItemUpgradeManager.Instance.NextLevelItem(_cell.ItemId).StorageCapacity : GetCapacity(); }
		}

		/// <summary>
		/// The gems the missing parts of the upgrade cost.
		/// </summary>
		public int BuyAllCost
		{
			get { return HasUpgrade ? PartsForUpgrade.BuyAllFavorCost : 0; }
		}

		public bool NeedsParts
		{
			get { return BuyAllCost > 0; }
		}

		private List<UserItemMessage> StoredItems
		{
			get { return BoardStorageManager.Instance.UserItems.Values.Where(userItem => userItem.count > 0 && BoardStorageManager.StorageTypeForItem(userItem.itemId) == StorageType).OrderBy(userItem => userItem.itemId).ToList(); }
		}

		public int GetNumberInStorage(int itemId)
		{
			UserItemMessage userItem;
			return BoardStorageManager.Instance.UserItems.TryGetValue(itemId, out userItem) ? userItem.count : 0;
		}

		/// <summary>
		/// The item of the kind at the index, kinds in id order.
		/// </summary>
		public int GetItemIdFromIndex(int index)
		{
			return StoredItems[index].itemId;
		}

		public string GetItemThumbnail(int itemId)
		{
			return ItemFactory.LoadById<ICellBoardItem>(itemId).Thumbnail;
		}

		public string GetItemName(int itemId)
		{
			return ItemFactory.LoadById<IItem>(itemId).Name;
		}

		/// <summary>
		/// The prefab of the item's larger picture, shown when its cell is opened.
		/// </summary>
		public string GetMoreItemThumbnail(int itemId)
		{
			return ItemFactory.LoadById<IAppItem>(itemId).UIImagePrefabName;
		}

		public string GetMoreItemName(int itemId)
		{
			return GetItemName(itemId);
		}

		/// <summary>
		/// Throws away an amount of one of its items; false when discarding is off or fewer are held.
		/// </summary>
		public bool DiscardItem(int itemId, int amount)
		{
			if (!IsDiscardingEnabled || BoardStorageManager.StorageTypeForItem(itemId) != StorageType || !BoardStorageManager.Instance.RemoveItem(itemId, amount))
			{
				return false;
			}
			ChangeEventController.Instance.AddChangeEvent(new DiscardStoredItemChangeEventMessage(itemId, amount));
			return true;
		}

		/// <summary>
		/// Buys the missing parts of the upgrade with gems; false when short of gems.
		/// </summary>
		public bool BuyAllParts()
		{
			return HasUpgrade && PartsForUpgrade.BuyAll(AppBuyAllItemsChangeEventSource.STORAGE_UPGRADE, ItemUpgradeManager.Instance.NextLevelItemId(_cell.ItemId));
		}

		/// <summary>
		/// Takes the parts and upgrades the building to its next level; false when it has no
		/// upgrade or a part is missing.
		/// </summary>
		public bool UpgradeStorage()
		{
			if (!HasUpgrade || !PartsForUpgrade.Consume())
			{
				return false;
			}
			int upgradedItemId = ItemUpgradeManager.Instance.NextLevelItemId(_cell.ItemId);
			ChangeEventController.Instance.AddChangeEvent(new UpgradeCellChangeEventMessage { cellChangeEventMessage = new CellChangeEventMessage(_cell.CellId), newItemId = upgradedItemId });
			return _cell.Upgrade(this, null);
		}

		public bool CanUpgrade(Cell cell)
		{
			return HasUpgrade;
		}

		public int UpgradedItemId(Cell cell)
		{
			return ItemUpgradeManager.Instance.NextLevelItemId(cell.ItemId);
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
