using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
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
		/// The id of the item this one upgrades to, or 0.
		/// </summary>
		public int NextLevelItemId(int itemId)
		{
			return ItemFactory.LoadById<ICellBoardItem>(itemId).UpgradeItemId;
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
	/// A part something takes to build: an item kept in storage, or an amount of a currency (an
	/// item that stands for the currency), and how many. The parts the user lacks can be bought
	/// with gems.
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

		public IAppItem PartItem
		{
			get { return ItemFactory.LoadById<IAppItem>(PartId); }
		}

		/// <summary>
		/// The currency the part is, or null for an item.
		/// </summary>
		public CurrencyType? Currency
		{
			get { return CellBoardItemManager.Instance.GetCurrencyType(PartId); }
		}

		/// <summary>
		/// How many the user holds: the currency's balance, or the count in storage.
		/// </summary>
		public long QuantityOwned
		{
			get
			{
				if (Currency.HasValue)
				{
					return CurrencyManager.Instance.CurrencyAmount(Currency.Value);
				}
				UserItemMessage userItem;
				return BoardStorageManager.Instance.UserItems.TryGetValue(PartId, out userItem) ? userItem.count : 0;
			}
		}

		public long QuantityMissing
		{
			get { return Math.Max(0, QuantityNeeded - QuantityOwned); }
		}

		/// <summary>
		/// Whether the user's city hall has reached the part's level, so it may be bought.
		/// </summary>
		public bool IsUnlocked
		{
			get { return PartItem.IsUnlocked; }
		}

		/// <summary>
		/// The gems the missing ones cost: a currency through the shop's packages, an item at its
		/// gem price each.
		/// </summary>
		public int BuyNowFavorCost
		{
			get
			{
				int missing = (int)QuantityMissing;
				if (missing == 0)
				{
					return 0;
				}
				return Currency.HasValue ? CurrencyManager.Instance.FavorCostForCurrency(missing, Currency.Value) : missing * PartItem.FavorCost;
			}
		}

		/// <summary>
		/// What buying the missing ones buys: the currency's packages, or the items.
		/// </summary>
		public IEnumerable<IItem> PurchaseItemList
		{
			get
			{
				int missing = (int)QuantityMissing;
				if (missing == 0)
				{
					return Enumerable.Empty<IItem>();
				}
				return Currency.HasValue ? CurrencyManager.Instance.PurchaseListForCurrency(missing, Currency.Value) : new IItem[] { new Item(PartId, missing) };
			}
		}

		/// <summary>
		/// Gives the user the missing ones: the currency the packages bring, or the items into
		/// storage.
		/// </summary>
		public void GrantAll()
		{
			int missing = (int)QuantityMissing;
			if (missing == 0)
			{
				return;
			}
			if (Currency.HasValue)
			{
				CurrencyManager.Instance.AddCurrency(CurrencyManager.Instance.RewardAmountForCurrency(missing, Currency.Value), Currency.Value);
			}
			else
			{
				BoardStorageManager.Instance.StoreItem(PartId, missing);
			}
		}

		/// <summary>
		/// Takes the needed ones from the user; false, taking nothing, when some are missing.
		/// </summary>
		public bool Consume()
		{
			if (QuantityMissing > 0)
			{
				return false;
			}
			if (Currency.HasValue)
			{
				return CurrencyManager.Instance.SpendCurrency((int)QuantityNeeded, Currency.Value);
			}
			return BoardStorageManager.Instance.RemoveItem(PartId, (int)QuantityNeeded);
		}
	}

	public class ConstructablePartList : List<ConstructablePart>
	{
		public ConstructablePartList()
		{
		}

		public ConstructablePartList(IEnumerable<ConstructablePart> parts) : base(parts)
		{
		}

		public bool AllPartsUnlocked
		{
			get { return TrueForAll(part => part.IsUnlocked); }
		}

		/// <summary>
		/// Whether every part still missing is a currency.
		/// </summary>
		public bool NeedsOnlyCurrency
		{
			get { return TrueForAll(part => part.QuantityMissing == 0 || part.Currency.HasValue); }
		}

		public int BuyAllFavorCost
		{
			get { return this.Sum(part => part.BuyNowFavorCost); }
		}

		/// <summary>
		/// Buys every missing part with gems and tells the server what was bought; false, buying
		/// nothing, when a part is locked or the user is short of gems. True at once when none is
		/// missing.
		/// </summary>
		public bool BuyAll(int source, int targetItemId)
		{
			int cost = BuyAllFavorCost;
			if (!Exists(part => part.QuantityMissing > 0))
			{
				return true;
			}
			if (!AllPartsUnlocked || !CurrencyManager.Instance.SpendCurrency(cost, CurrencyType.Gems))
			{
				return false;
			}
			var changeEvent = new BuyAllItemsChangeEventMessage(source) { targetItemId = targetItemId, itemIds = new List<int>(), quantities = new List<int>() };
			foreach (ConstructablePart part in this)
			{
				foreach (IItem item in part.PurchaseItemList)
				{
					changeEvent.itemIds.Add(item.ItemId);
					changeEvent.quantities.Add(item.Quantity);
				}
				part.GrantAll();
			}
			ChangeEventController.Instance.AddChangeEvent(changeEvent);
			return true;
		}

		/// <summary>
		/// Takes every part from the user; false, taking nothing, when some are missing.
		/// </summary>
		public bool Consume()
		{
			if (Exists(part => part.QuantityMissing > 0))
			{
				return false;
			}
			ForEach(part => part.Consume());
			return true;
		}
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
