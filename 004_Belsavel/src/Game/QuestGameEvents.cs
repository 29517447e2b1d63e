using Belsavel.Events;

namespace Belsavel.Game
{
	/// <summary>
	/// A business order was delivered on its cell; quest tasks attach to the shared instance.
	/// </summary>
	public class SubmitOrderOnCellEvent : IEvent
	{
		private static SubmitOrderOnCellEvent _sharedEvent;

		public static SubmitOrderOnCellEvent GetSharedEvent()
		{
			return _sharedEvent ?? (_sharedEvent = new SubmitOrderOnCellEvent());
		}

		public string GetEventIdentifier()
		{
			return "SubmitOrderOnCell";
		}
	}

	/// <summary>
	/// The user tapped a citizen.
	/// </summary>
	public class TapOnCitizenEvent : IEvent
	{
		private static TapOnCitizenEvent _sharedEvent;

		public static TapOnCitizenEvent GetSharedEvent()
		{
			return _sharedEvent ?? (_sharedEvent = new TapOnCitizenEvent());
		}

		public string GetEventIdentifier()
		{
			return "TapOnCitizen";
		}
	}

	/// <summary>
	/// The user harvested a craft made with the item.
	/// </summary>
	public class HarvestCraftWithItemIdEvent : IItemMatchable, IEvent
	{
		private static HarvestCraftWithItemIdEvent _sharedEvent;

		public int ItemId { get; set; }

		public static HarvestCraftWithItemIdEvent GetSharedEvent()
		{
			return _sharedEvent ?? (_sharedEvent = new HarvestCraftWithItemIdEvent());
		}

		public string GetEventIdentifier()
		{
			return "HarvestCraftWithItemId";
		}
	}

	/// <summary>
	/// The user started a craft with the item; sent to its listeners by type.
	/// </summary>
	public class StartCraftWithItemIdEvent : IItemMatchable, IEvent
	{
		public StartCraftWithItemIdEvent(int itemId)
		{
			ItemId = itemId;
		}

		public int ItemId { get; set; }

		public string GetEventIdentifier()
		{
			return "StartCraftWithItemId";
		}
	}
}
