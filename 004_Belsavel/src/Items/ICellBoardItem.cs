using Belsavel.Core;

namespace Belsavel.Items
{
	/// <summary>
	/// An item and how many of it, e.g. the coin packs of a purchase, and how a list of items shows
	/// it: its icon and the text shown instead of its quantity (with the seconds of its bonus).
	/// </summary>
	public interface IItem
	{
		int ItemId { get; }
		string Name { get; }
		int Quantity { get; }
		string Icon { get; }
		string LabelReplacement { get; }
		int BonusAmount { get; }
	}

	public interface IItemIdInfo
	{
		int ItemId { get; }
	}

	/// <summary>
	/// An item as the board uses it: what it costs, how it stands on the board and how it builds.
	/// </summary>
	public interface ICellBoardItem
	{
		int ItemId { get; }
		bool IsValid();
		bool CanPurchase();
		bool Purchase();
		IntVector2 Size { get; }
		int Category { get; }
		int SubCategory { get; }
		int Maturity { get; }
		int BuildMaturity { get; }
		int BuildFertilizeCost { get; }
		int CashCost { get; }
		int LegacyCurrencyCost { get; }
		int FavorCost { get; }
		Belsavel.Currency.ICurrencyCost CurrencyCost { get; }
		int SellingPrice { get; }
		string Thumbnail { get; }
		string PrefabName { get; }
		string[] Behaviours { get; }
		int[] Entities { get; }
		int StorageCapacity { get; }
		int StorageType { get; }
		int UpgradeItemId { get; }
		bool IsStorable { get; }
		bool IsNonSellable { get; }
		bool IsLimitedTimeItem { get; }
		long LimitedEndTime { get; }
	}
}
