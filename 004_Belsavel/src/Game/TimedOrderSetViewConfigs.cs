namespace Belsavel.Game
{
	/// <summary>
	/// What the locked timed order set dialog shows.
	/// </summary>
	public class TimedOrderSetLockedViewConfig
	{
		public ITimedOrderSetLockedViewDelegate Delegate;
		public int UnlockLevel;
		public bool ReachedLevelRequirement;
	}

	public interface ITimedOrderSetLockedViewDelegate
	{
		void Dismiss();
	}

	/// <summary>
	/// What the repair dialog of the timed order set's building shows.
	/// </summary>
	public class TimedOrderSetRepairViewConfig
	{
		public long RepairTime;
		public int RepairCost;
		public ITimedOrderSetRepairViewDelegate Delegate;
	}

	public interface ITimedOrderSetRepairViewDelegate
	{
		void HandleClosePressed();
		void HandleBuildPressed();
	}

	/// <summary>
	/// The building the repair dialog repairs.
	/// </summary>
	public interface ITimedOrderSetRepairViewControllerDelegate
	{
		long RepairTime { get; }
		int RepairCost { get; }
		bool RepairItem();
	}
}
