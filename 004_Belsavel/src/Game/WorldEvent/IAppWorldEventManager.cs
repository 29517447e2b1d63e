using System;
using Belsavel.UI;

namespace Belsavel.Game.WorldEvent
{
	/// <summary>
	/// The world event as the game's buildings and HUD see it.
	/// </summary>
	public interface IAppWorldEventManager
	{
		event Action OnRewardReceived;
		event Action OnUserCountChanged;
		bool CanCollectDoobers { get; }
		bool IsVisible { get; set; }
		int CurrentProgress { get; }
		bool CollectWorldEventResource(int itemId, int count);
		bool IsRequiredForWorldEventLoot(string featureKey, int itemId, bool onlyNestedCrafts = false);
	}

	/// <summary>
	/// Shows the reward won at a world event threshold.
	/// </summary>
	public class WorldEventRewardViewController : DialogViewController<WorldEventRewardViewController>
	{
		public WorldEventRewardViewController(int rewardIndex, IAppWorldEventManager worldEventManager) : base("WorldEventRewardDialog")
		{
			RewardIndex = rewardIndex;
			WorldEventManager = worldEventManager;
		}

		public int RewardIndex { get; private set; }

		public IAppWorldEventManager WorldEventManager { get; private set; }

		public static void Present(WorldEventRewardViewController controller, ViewPresentation presentation)
		{
			PresentDialog(controller, presentation);
		}
	}
}
