using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Game.Items;
using Belsavel.Items;

namespace Belsavel.Game
{
	/// <summary>
	/// A permit of the catalogue and how many of it; permits of one subcategory count as one kind,
	/// and the universal permits (subcategory 0) stand for any kind.
	/// </summary>
	public class Permit
	{
		public const int kUniversalSubCategory = 0;

		public Permit(IAppItem item) : this(item.ItemId, 0)
		{
		}

		public Permit(int itemId, int quantity)
		{
			appItem = ItemFactory.LoadById<IAppItem>(itemId);
			this.quantity = quantity;
		}

		public IAppItem appItem { get; private set; }

		public int quantity { get; private set; }

		public int SubCategory
		{
			get { return appItem.SubCategory; }
		}

		public bool IsUniversal()
		{
			return SubCategory == kUniversalSubCategory;
		}
	}

	/// <summary>
	/// The catalogue's permits and how many of each kind the user keeps in storage. Buying a
	/// business takes a permit of its subcategory, or a universal one (the board manager takes it).
	/// </summary>
	public class PermitManager
	{
		private static readonly PermitManager _instance = new PermitManager();

		public static PermitManager Instance
		{
			get { return _instance; }
		}

		public List<Permit> GetAllPermits()
		{
			return GameContextModel<AppItemListMessage, AppItemList>.Instance.Items.Where(item => item.IsPermit).Select(item => new Permit(item)).ToList();
		}

		public int GetPermitOwnedCountForSubCategory(int subcategory)
		{
			return BoardStorageManager.Instance.UserItems.Values
				.Where(userItem => { IAppItem item = ItemFactory.LoadById<IAppItem>(userItem.itemId); return item.IsPermit && item.SubCategory == subcategory; })
				.Sum(userItem => userItem.count);
		}

		/// <summary>
		/// The permit item of the subcategory, or null.
		/// </summary>
		public IAppItem GetPermitItemForSubCategory(int subcategory)
		{
			return GameContextModel<AppItemListMessage, AppItemList>.Instance.Items.FirstOrDefault(item => item.IsPermit && item.SubCategory == subcategory);
		}

		/// <summary>
		/// Takes from storage the permit that buying the item takes, as CanBuyItem with universal
		/// permits counting allows it: one of the business's subcategory, else a universal one.
		/// False, taking none, for an item that is no business or when no permit is held.
		/// </summary>
		public bool TakePermitForItem(int itemId)
		{
			IAppItem item = ItemFactory.LoadById<IAppItem>(itemId);
			if (!item.IsBusiness)
			{
				return false;
			}
			foreach (int subcategory in new[] { item.SubCategory, Permit.kUniversalSubCategory })
			{
				IAppItem permit = GameContextModel<AppItemListMessage, AppItemList>.Instance.Items
					.FirstOrDefault(candidate => candidate.IsPermit && candidate.SubCategory == subcategory && BoardStorageManager.Instance.HasItem(candidate.ItemId));
				if (permit != null)
				{
					return BoardStorageManager.Instance.UnstoreItem(permit.ItemId);
				}
			}
			return false;
		}

		/// <summary>
		/// Whether the user holds a permit for the item: any item but a business needs none; a
		/// business needs one of its subcategory, or (when universal ones count) a universal one.
		/// </summary>
		public bool CanBuyItem(int itemId, bool includeUniversal)
		{
			IAppItem item = ItemFactory.LoadById<IAppItem>(itemId);
			return !item.IsBusiness || GetPermitOwnedCountForSubCategory(item.SubCategory) > 0
				|| (includeUniversal && GetPermitOwnedCountForSubCategory(Permit.kUniversalSubCategory) > 0);
		}
	}
}
