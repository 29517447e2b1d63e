using Belsavel.Core;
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
