using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Crafting;
using Belsavel.Items;

namespace Belsavel.Game.Items
{
	public static class IAppItemExtensions
	{
		/// <summary>
		/// The item was found and is in the catalogue.
		/// </summary>
		public static bool IsValid(this IAppItem item)
		{
			return item != null && item.IsValid();
		}
	}

	public interface IAppItem : ICellBoardItem
	{
		int ItemId { get; }
		bool IsUnlocked { get; }
		bool IsBusiness { get; }
		bool IsPOI { get; }
		bool IsRoad { get; }
		bool IsHouse { get; }
		IItem Item { get; }
		ICellBoardItem CellBoardItem { get; }
		int RequiredCityHallLevel { get; }
		bool IsBoardItem { get; }
		bool IsPermit { get; }
		bool IsCraft { get; }
		string UIImagePrefabName { get; }
		int Population { get; }
	}

	/// <summary>
	/// An item of the game's catalogue; without a message it is not valid.
	/// </summary>
	public class AppItem : Item, IAppItem, IItemIdDatasource
	{
		public AppItem(int itemId, AppItemMessage message)
			: base(itemId, message == null ? null : message.baseItem, message == null ? null : message.cellboardItem)
		{
			Message = message;
		}

		/// <summary>
		/// The catalogue's message for the item; null when the catalogue lacks it.
		/// </summary>
		public AppItemMessage Message { get; private set; }

		public IItem Item
		{
			get { return this; }
		}

		public ICellBoardItem CellBoardItem
		{
			get { return this; }
		}

		public int RequiredCityHallLevel
		{
			get { return Message == null ? 0 : Message.requiredCityHallLevel; }
		}

		/// <summary>
		/// Whether the item stands on the board (it has a footprint) rather than only being kept in
		/// storage.
		/// </summary>
		public bool IsBoardItem
		{
			get { return Message != null && Message.cellboardItem != null && Message.cellboardItem.width > 0; }
		}

		/// <summary>
		/// Whether the item's unlock rules, as the start registers them (AppCriteria), are met: the
		/// user's city hall has reached the item's level and an item with an unlock price has been
		/// unlocked for the user.
		/// </summary>
		public bool IsUnlocked
		{
			get { return AppUserInfo.Instance == null || CellBoardItemCriteria.isUnlockedCriteria.IsCriterionMet(this); }
		}

		/// <summary>
		/// A business: buying one takes a permit of its subcategory.
		/// </summary>
		public bool IsBusiness
		{
			get { return Category == AppCategory.BUSINESS; }
		}

		/// <summary>
		/// A point of interest: a landmark the user finishes by tapping it.
		/// </summary>
		public bool IsPOI
		{
			get { return Category == AppCategory.POI; }
		}

		public bool IsPermit
		{
			get { return Category == ItemCategory.Permit; }
		}

		/// <summary>
		/// Whether a craft makes the item.
		/// </summary>
		public bool IsCraft
		{
			get { return CraftList.Instance != null && CraftList.Instance.GetCraftsWithResult(ItemId).Count > 0; }
		}

		/// <summary>
		/// The prefab shown for the item in the UI: its model, e.g. "item_20".
		/// </summary>
		public string UIImagePrefabName
		{
			get { return string.IsNullOrEmpty(PrefabName) ? "item_" + ItemUpgradeManager.Instance.BaseItemId(ItemId) : PrefabName; }
		}

		public int Population
		{
			get { return Message == null ? 0 : Message.population; }
		}

		public int BonusMasteryStars
		{
			get { return Message == null ? 0 : Message.bonusMasteryStars; }
		}

		public int ContainerRevenueAmount
		{
			get { return Message == null ? 0 : Message.containerRevenueAmount; }
		}

		public bool IsRoad
		{
			get { return Category == AppCategory.ROAD; }
		}

		public bool IsHouse
		{
			get { return Category == AppCategory.HOUSE; }
		}
	}

	/// <summary>
	/// The item catalogue ("Items"), by item id.
	/// </summary>
	public class AppItemList : GameContextModel<AppItemListMessage, AppItemList>
	{
		private readonly Dictionary<int, AppItem> _items = new Dictionary<int, AppItem>();

		public IEnumerable<AppItem> Items
		{
			get { return _items.Values; }
		}

		public AppItem GetItem(int itemId)
		{
			AppItem item;
			_items.TryGetValue(itemId, out item);
			return item;
		}

		/// <summary>
		/// The item that upgrades to this one, or null.
		/// </summary>
		public AppItem GetItemUpgradingTo(int itemId)
		{
			foreach (AppItem item in _items.Values)
			{
				if (item.UpgradeItemId == itemId)
				{
					return item;
				}
			}
			return null;
		}

		protected override void HandleDataUpdated(AppItemListMessage data)
		{
			_items.Clear();
			foreach (AppItemMessage message in data.values ?? new AppItemMessage[0])
			{
				_items[message.baseItem.id] = new AppItem(message.baseItem.id, message);
			}
		}
	}
}
