using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Currency;
using UnityEngine;

namespace Belsavel.Items
{
	/// <summary>
	/// An item of the catalogue, read from its item message and its board message; without an item
	/// message it is not valid and reads as empty.
	/// </summary>
	public class Item : IItem, IItemIdInfo, ICellBoardItem
	{
		private readonly int _itemId;
		private readonly ItemMessage _item;
		private readonly CellBoardItemMessage _cellBoardItem;
		private readonly int _quantity = 1;

		public Item(int itemId, ItemMessage item, CellBoardItemMessage cellBoardItem)
		{
			_itemId = itemId;
			_item = item;
			_cellBoardItem = cellBoardItem ?? new CellBoardItemMessage();
		}

		/// <summary>
		/// A quantity of the item with the id, as a purchase lists it.
		/// </summary>
		public Item(int itemId, int quantity) : this(itemId, null, null)
		{
			_quantity = quantity;
		}

		public int ItemId
		{
			get { return _itemId; }
		}

		public int Quantity
		{
			get { return _quantity; }
		}

		public bool IsValid()
		{
			return _item != null;
		}

		public string Name
		{
			get { return IsValid() ? _item.name : ""; }
		}

		public int Category
		{
			get { return IsValid() ? _item.category : 0; }
		}

		public int SubCategory
		{
			get { return IsValid() ? _item.subCategory : 0; }
		}

		public int CashCost
		{
			get { return IsValid() ? _item.cashCost : 0; }
		}

		/// <summary>
		/// The coin price, as items priced before the game's currencies read it.
		/// </summary>
		public int LegacyCurrencyCost
		{
			get { return CashCost; }
		}

		/// <summary>
		/// The gem price; 0 for an item not sold for gems.
		/// </summary>
		public int FavorCost
		{
			get { return IsValid() ? _item.favorCost : 0; }
		}

		/// <summary>
		/// The price in the game's currencies; a cost naming none (not valid) for an item priced in
		/// coins or gems.
		/// </summary>
		public ICurrencyCost CurrencyCost
		{
			get { return GameCurrencyCost.CreateGameCurrencyCost(IsValid() ? _item.currencyCost : null); }
		}

		public int SellingPrice
		{
			get { return IsValid() ? _item.sellingPrice : 0; }
		}

		public string Thumbnail
		{
			get { return IsValid() ? _item.thumbnail : null; }
		}

		/// <summary>
		/// The icon is the item's thumbnail.
		/// </summary>
		public string Icon
		{
			get { return Thumbnail; }
		}

		public string LabelReplacement
		{
			get { return IsValid() ? _item.labelReplacement : null; }
		}

		public int BonusAmount
		{
			get { return IsValid() ? _item.bonusAmount : 0; }
		}

		public bool IsStorable
		{
			get { return IsValid() && _item.isStorable; }
		}

		public bool IsNonSellable
		{
			get { return IsValid() && _item.isNonSellable; }
		}

		public long LimitedEndTime
		{
			get { return IsValid() ? _item.limitedEndTime : 0; }
		}

		public bool IsLimitedTimeItem
		{
			get { return LimitedEndTime > 0; }
		}

		/// <summary>
		/// The footprint in tiles, at least 1 by 1.
		/// </summary>
		public IntVector2 Size
		{
			get { return IntVector2.Of(Mathf.Max(1, _cellBoardItem.width), Mathf.Max(1, _cellBoardItem.height)); }
		}

		public string PrefabName
		{
			get { return _cellBoardItem.prefabName; }
		}

		public int Maturity
		{
			get { return _cellBoardItem.maturity; }
		}

		public int BuildMaturity
		{
			get { return _cellBoardItem.buildMaturity; }
		}

		public int BuildFertilizeCost
		{
			get { return _cellBoardItem.buildFertilizeCost; }
		}

		public string[] Behaviours
		{
			get { return _cellBoardItem.behaviours == null ? new string[0] : _cellBoardItem.behaviours.ToArray(); }
		}

		public int[] Entities
		{
			get { return _cellBoardItem.entities == null ? new int[0] : _cellBoardItem.entities.ToArray(); }
		}

		public int StorageCapacity
		{
			get { return _cellBoardItem.storageCapacity; }
		}

		/// <summary>
		/// The storage the item is kept in, by its category.
		/// </summary>
		public int StorageType
		{
			get { return BoardStorageTypeMap.Instance.StorageTypeForItem(this); }
		}

		public int UpgradeItemId
		{
			get { return _cellBoardItem.upgradeItemId; }
		}

		/// <summary>
		/// A valid item, still on sale, whose price the user can pay: its gems when it has a gem
		/// price, else its currencies when it has a currency price, else its coins.
		/// </summary>
		public bool CanPurchase()
		{
			if (!IsValid() || (IsLimitedTimeItem && LimitedEndTime <= TimeUtils.Now))
			{
				return false;
			}
			if (FavorCost > 0)
			{
				return CurrencyManager.Instance.CheckIfUserCanAfford(FavorCost, CurrencyType.Gems);
			}
			if (CurrencyCost.IsValid())
			{
				return CurrencyManager.Instance.CheckIfUserCanAffordAll(CurrencyCost);
			}
			return CurrencyManager.Instance.CheckIfUserCanAfford(CashCost, CurrencyType.Coins);
		}

		/// <summary>
		/// Pays the price; false when it cannot be paid.
		/// </summary>
		public bool Purchase()
		{
			if (!CanPurchase())
			{
				return false;
			}
			if (FavorCost > 0)
			{
				return CurrencyManager.Instance.SpendCurrency(FavorCost, CurrencyType.Gems);
			}
			if (CurrencyCost.IsValid())
			{
				return CurrencyManager.Instance.SpendAllCurrency(CurrencyCost);
			}
			return CurrencyManager.Instance.SpendCurrency(CashCost, CurrencyType.Coins);
		}
	}

	/// <summary>
	/// The item of a cell that has none yet.
	/// </summary>
	public class NullCellBoardItem : Item
	{
		public static readonly NullCellBoardItem Instance = new NullCellBoardItem();

		private NullCellBoardItem() : base(0, null, null)
		{
		}
	}
}
