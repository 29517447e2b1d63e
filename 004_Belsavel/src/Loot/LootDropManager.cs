using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.Game.WorldEvent;
using Belsavel.Items;
using Belsavel.Rewards;
using Belsavel.Rewards.FlyingObject;

namespace Belsavel.Loot
{
	/// <summary>
	/// The loot entries ("LootEntries"): the items a reward naming an entry's key gives.
	/// </summary>
	public class LootEntryList : GameContextModel<LootEntryListMessage, LootEntryList>
	{
		/// <summary>
		/// The quantity of each item of the entry; none for a key no entry has.
		/// </summary>
		public Dictionary<int, int> ItemsForEntry(string key)
		{
			LootEntryMessage entry = (Data.values ?? new LootEntryMessage[0]).FirstOrDefault(candidate => candidate.key == key);
			var items = new Dictionary<int, int>();
			foreach (LootDropItemRewardMessage item in entry == null || entry.itemRewards == null ? new List<LootDropItemRewardMessage>() : entry.itemRewards)
			{
				items[item.itemId] = (items.ContainsKey(item.itemId) ? items[item.itemId] : 0) + item.quantity;
			}
			return items;
		}
	}

	/// <summary>
	/// Grants the loot that change events drop. A change event drops loot when its message type is
	/// registered with a wrapper that is an ILootDropChangeEvent (see ChangeEventFactory): the
	/// wrapper tells where the loot drops and names the drop, which is granted once.
	/// </summary>
	public class LootDropManager : Singleton<LootDropManager>
	{
		private readonly HashSet<string> _droppedLoot = new HashSet<string>();

		/// <summary>
		/// The reward an item of loot gives: coins, a world event's resource, or an item for
		/// storage.
		/// </summary>
		public static IReward MakeReward(int itemId, int quantity)
		{
			if (CellBoardItemManager.Instance.GetCurrencyType(itemId) == CurrencyType.Cash)
			{
				return new CashReward(quantity);
			}
			bool isWorldEventItem = ItemFactory.LoadById<ICellBoardItem>(itemId).Category == ItemCategory.WorldEvent;
			return new AppItemReward(itemId, quantity, !isWorldEventItem, true);
		}

		/// <summary>
		/// Grants each item of the loot, flying it from where the loot drops; false, granting
		/// nothing, when the change event drops no loot or its loot was granted already.
		/// </summary>
		public bool DropLoot(IChangeEvent changeEvent, Dictionary<int, int> lootDropIds)
		{
			ILootDropChangeEvent lootDrop = ChangeEventFactory.CreateWrapper<ILootDropChangeEvent>(changeEvent);
			if (lootDrop == null || !_droppedLoot.Add(lootDrop.EventName() + ":" + lootDrop.LootHashPrefix()))
			{
				return false;
			}
			foreach (KeyValuePair<int, int> loot in lootDropIds)
			{
				IReward reward = MakeReward(loot.Key, loot.Value);
				IFlyingUIObjectConfig flyingConfig = FlyingUIObjectConfigFactoryManager.GetFactory().MakeConfig(reward, lootDrop.DropPosition());
				if (flyingConfig.IsValid())
				{
					reward.RemoveFromDisplayValue();
					flyingConfig.completionCallback = reward.AddToDisplayValue;
				}
				reward.Apply();
				var itemReward = reward as ItemReward;
				if (itemReward != null && itemReward.IsWorldEventReward())
				{
					AppWorldEventManagerFactory.GetAppWorldEventManager().CollectWorldEventResource(loot.Key, loot.Value);
				}
				FlyingUIObjectViewController.Present(new FlyingUIObjectViewController(flyingConfig));
			}
			return true;
		}
	}
}
