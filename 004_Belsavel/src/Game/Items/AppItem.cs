using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Items;

namespace Belsavel.Game.Items
{
	public interface IAppItem : ICellBoardItem
	{
		bool IsRoad { get; }
		bool IsHouse { get; }
	}

	/// <summary>
	/// An item of the game's catalogue; without a message it is not valid.
	/// </summary>
	public class AppItem : Item, IAppItem
	{
		public AppItem(int itemId, AppItemMessage message)
			: base(itemId, message == null ? null : message.baseItem, message == null ? null : message.cellboardItem)
		{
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
