namespace Belsavel.Events
{
	/// <summary>
	/// The user gained quantity of an item.
	/// </summary>
	public class GainItemEvent
	{
		public GainItemEvent(int itemId, int quantity)
		{
			ItemId = itemId;
			Quantity = quantity;
		}

		public int ItemId { get; set; }

		public int Quantity { get; set; }
	}

	/// <summary>
	/// An item was placed on the board: a cell, a ground tile or a wall tile.
	/// </summary>
	public class PlaceItemEvent
	{
		public PlaceItemEvent(int itemId)
		{
			ItemId = itemId;
		}

		public int ItemId { get; set; }
	}

	/// <summary>
	/// A cell with the item came onto the board or left it.
	/// </summary>
	public class ItemAddedOrRemovedFromBoardEvent
	{
		public ItemAddedOrRemovedFromBoardEvent(int itemId)
		{
			ItemId = itemId;
		}

		public int ItemId { get; set; }
	}

	/// <summary>
	/// Coins were spent on an item.
	/// </summary>
	public class SpendCoinsOnItemQuestEvent
	{
		public SpendCoinsOnItemQuestEvent(int cost, int itemId)
		{
			Cost = cost;
			ItemId = itemId;
		}

		public int Cost { get; set; }

		public int ItemId { get; set; }
	}

	/// <summary>
	/// A cell was upgraded to the item.
	/// </summary>
	public class UpgradeItemEvent
	{
		public UpgradeItemEvent(int itemId)
		{
			ItemId = itemId;
		}

		public int ItemId { get; set; }
	}

	/// <summary>
	/// How many of an item the user has changed, e.g. a building was finished.
	/// </summary>
	public class UpdateHaveItemEvent
	{
		public UpdateHaveItemEvent(int itemId)
		{
			ItemId = itemId;
		}

		public int ItemId { get; set; }
	}
}
