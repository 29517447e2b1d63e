using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.Game.Items;

namespace Belsavel.Items
{
	/// <summary>
	/// Finds items of the catalogue by id, as whichever item interface the caller reads.
	/// </summary>
	public static class ItemFactory
	{
		/// <summary>
		/// The item with the id; an id the catalogue lacks gives an item that is not valid.
		/// </summary>
		public static T LoadById<T>(int itemId) where T : class
		{
			AppItemList items = GameContextModel<AppItemListMessage, AppItemList>.Instance;
			AppItem item = items == null ? null : items.GetItem(itemId);
			return (item ?? new AppItem(itemId, null)) as T;
		}
	}

	/// <summary>
	/// Follows the upgrade chains of the catalogue, where each item names the item it upgrades to.
	/// </summary>
	public class ItemUpgradeManager
	{
		private static readonly ItemUpgradeManager _instance = new ItemUpgradeManager();

		public static ItemUpgradeManager Instance
		{
			get { return _instance; }
		}

		/// <summary>
		/// The first item of the chain the item belongs to: itself when nothing upgrades to it.
		/// </summary>
		public int BaseItemId(int itemId)
		{
			AppItemList items = GameContextModel<AppItemListMessage, AppItemList>.Instance;
			int baseItemId = itemId;
			AppItem previous;
			while (items != null && (previous = items.GetItemUpgradingTo(baseItemId)) != null && previous.ItemId != itemId)
			{
				baseItemId = previous.ItemId;
			}
			return baseItemId;
		}

		/// <summary>
		/// The item this one upgrades from, or 0.
		/// </summary>
		public int PreviousLevelItemId(int itemId)
		{
			AppItemList items = GameContextModel<AppItemListMessage, AppItemList>.Instance;
			AppItem previous = items == null ? null : items.GetItemUpgradingTo(itemId);
			return previous == null ? 0 : previous.ItemId;
		}

		/// <summary>
		/// The item this one upgrades to; not valid when it upgrades to none.
		/// </summary>
		public ICellBoardItem NextLevelItem(int itemId)
		{
			return ItemFactory.LoadById<ICellBoardItem>(ItemFactory.LoadById<ICellBoardItem>(itemId).UpgradeItemId);
		}
	}

	/// <summary>
	/// An item's upgrade: the item it becomes and the parts it takes.
	/// </summary>
	public class ItemUpgradeModel
	{
		private readonly int _itemId;

		public ItemUpgradeModel(int itemId)
		{
			_itemId = itemId;
		}

		public ICellBoardItem UpgradedItem
		{
			get { return ItemUpgradeManager.Instance.NextLevelItem(_itemId); }
		}

		public ConstructablePartList PartsForUpgrade
		{
			get
			{
				var parts = new ConstructablePartList();
				AppItemMessage message = ItemFactory.LoadById<AppItem>(_itemId).Message;
				if (message != null && message.cellboardItem.upgradeParts != null)
				{
					parts.AddRange(message.cellboardItem.upgradeParts.ConvertAll(part => new ConstructablePart(part.itemId, part.quantity)));
				}
				return parts;
			}
		}
	}

	/// <summary>
	/// A part something takes to build: an item, or a currency's item, and how many.
	/// </summary>
	public class ConstructablePart
	{
		public ConstructablePart(int partId, long quantityNeeded)
		{
			PartId = partId;
			QuantityNeeded = quantityNeeded;
		}

		public int PartId { get; private set; }

		public long QuantityNeeded { get; private set; }
	}

	public class ConstructablePartList : List<ConstructablePart>
	{
	}

	/// <summary>
	/// What the catalogue tells of items as the board and the shop deal in them.
	/// </summary>
	public class CellBoardItemManager
	{
		private static readonly CellBoardItemManager _instance = new CellBoardItemManager();

		public static CellBoardItemManager Instance
		{
			get { return _instance; }
		}

		/// <summary>
		/// The currency an item stands for, or null for an item that stands for none.
		/// </summary>
		public CurrencyType? GetCurrencyType(int itemId)
		{
			ICellBoardItem item = ItemFactory.LoadById<ICellBoardItem>(itemId);
			return item.IsValid() && item.Category == ItemCategory.Currency ? (CurrencyType)item.SubCategory : (CurrencyType?)null;
		}
	}

	public interface ICellBoardItemUpgradeDataSource
	{
		bool CanUpgrade(Belsavel.CellBoard.Cell cell);
		int UpgradedItemId(Belsavel.CellBoard.Cell cell);
	}

	public interface ICellBoardItemUpgradeDelegate
	{
		void CellItemWillUpgrade(Belsavel.CellBoard.Cell cell);
		void CellItemUpgraded(Belsavel.CellBoard.Cell cell);
	}
}
