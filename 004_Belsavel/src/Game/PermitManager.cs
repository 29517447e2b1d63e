using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Game.Items;
using Belsavel.Items;

namespace Belsavel.Game
{
	/// <summary>
	/// A permit of the catalogue; permits of one subcategory count as one kind.
	/// </summary>
	public class Permit
	{
		public Permit(IAppItem item)
		{
			SubCategory = item.SubCategory;
		}

		public int SubCategory { get; private set; }
	}

	/// <summary>
	/// The catalogue's permits and how many of each kind the user keeps in storage.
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
	}
}
