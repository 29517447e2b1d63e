namespace Belsavel.Game
{
	/// <summary>
	/// How many of an item something (the business orders, the timed orders) still needs.
	/// </summary>
	public interface IRequiredItemsTracker
	{
		bool IsRequired(int itemId);
		bool HasRemainingRequirements(int itemId);
		int GetRequiredCount(int itemId);
		int GetRemainingRequiredCount(int itemId);
	}
}
