using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Game.Items;
using Belsavel.Items;
using Belsavel.Market;

namespace Belsavel.Market
{
	/// <summary>
	/// How the items of a market category are kept: relocatable ones are bought and placed on the
	/// board.
	/// </summary>
	public static class CategorySlotType
	{
		public const int CATEGORY_SLOT_STORAGE_TYPE_RELOCATABLE = 0;
		public const int CATEGORY_SLOT_STORAGE_TYPE_STORED = 1;
	}
}

namespace Belsavel.Game
{
	/// <summary>
	/// The market's categories ("CategorySlots"), by slot id: the top-level categories in slot id
	/// order, each with the subcategory slots it names, and the items each slot sells.
	/// </summary>
	public class AppCategorySlotList : GameContextModel<CategorySlotDictionaryMessage, AppCategorySlotList>
	{
		public static event Action OnCategorySlotListChanged = delegate { };

		private List<AppCategorySlotMessage> _topLevelCategorySlots = new List<AppCategorySlotMessage>();

		public List<AppCategorySlotMessage> TopLevelCategorySlots
		{
			get { return _topLevelCategorySlots; }
		}

		/// <summary>
		/// The items the slot at the index sells: its subcategory's when it has subcategories,
		/// else its own; none for an index out of range.
		/// </summary>
		public List<IAppItem> GetShopItemsForCategorySlot(AppCategorySlotDisplayIndex displayIndex)
		{
			AppCategorySlotMessage slot = GetCategorySlot(displayIndex);
			List<int> itemIds = slot == null || slot._itemIds == null ? new List<int>() : slot._itemIds;
			return itemIds.Select(itemId => ItemFactory.LoadById<IAppItem>(itemId)).Where(item => item.IsValid()).ToList();
		}

		public AppCategorySlotMessage GetCategorySlot(AppCategorySlotDisplayIndex displayIndex)
		{
			if (!_topLevelCategorySlots.ContainsIndex(displayIndex.categoryIndex))
			{
				return null;
			}
			AppCategorySlotMessage category = _topLevelCategorySlots[displayIndex.categoryIndex];
			List<AppCategorySlotMessage> subcategories = category.GetSubCategories();
			if (subcategories.IsEmpty())
			{
				return category;
			}
			return subcategories.ContainsIndex(displayIndex.subCategoryIndex) ? subcategories[displayIndex.subCategoryIndex] : null;
		}

		protected override void HandleDataUpdated(CategorySlotDictionaryMessage data)
		{
			Dictionary<int, AppCategorySlotMessage> slots = data.data.ToDictionary(slot => slot.Key, slot => (AppCategorySlotMessage)slot.Value);
			foreach (AppCategorySlotMessage slot in slots.Values)
			{
				slot._subcategories = slot.subCategorySlotIds.Where(slots.ContainsKey).Select(slotId => slots[slotId]).ToList();
			}
			_topLevelCategorySlots = slots.OrderBy(slot => slot.Key).Select(slot => slot.Value).Where(slot => slot.isToplevel).ToList();
			OnCategorySlotListChanged();
		}
	}

	public static class AppCategorySlotMessageExtensions
	{
		public static List<AppCategorySlotMessage> GetSubCategories(this AppCategorySlotMessage slot)
		{
			return slot._subcategories ?? new List<AppCategorySlotMessage>();
		}
	}

	/// <summary>
	/// A place in the market: a top-level category and a subcategory of it.
	/// </summary>
	public struct AppCategorySlotDisplayIndex
	{
		public static readonly AppCategorySlotDisplayIndex None = new AppCategorySlotDisplayIndex(-1, -1);

		public int categoryIndex;
		public int subCategoryIndex;

		public AppCategorySlotDisplayIndex(int categoryIndex, int subCategoryIndex)
		{
			this.categoryIndex = categoryIndex;
			this.subCategoryIndex = subCategoryIndex;
		}

		/// <summary>
		/// Whether the place sells businesses.
		/// </summary>
		public bool IsBusinessCategory()
		{
			AppCategorySlotList slots = AppCategorySlotList.Instance;
			return slots != null && slots.GetShopItemsForCategorySlot(this).Exists(item => item.IsBusiness);
		}
	}

	public enum SeenFlagType
	{
		Item
	}

	/// <summary>
	/// What the user has seen, such as the items of the market, by kind.
	/// </summary>
	public static class SeenFlagManager
	{
		private static readonly HashSet<string> _seen = new HashSet<string>();

		public static void MarkSeen(string id, SeenFlagType type)
		{
			_seen.Add(type + ":" + id);
		}

		public static bool IsSeen(string id, SeenFlagType type)
		{
			return _seen.Contains(type + ":" + id);
		}
	}
}
