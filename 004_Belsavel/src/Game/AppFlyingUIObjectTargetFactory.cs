using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Rewards.FlyingObject;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// Rewards fly to the HUD's counter of what they add to: coins, tickets, mastery stars, and
	/// the material or raw goods storage (the HUD registers these views by name); others have no
	/// target.
	/// </summary>
	public class AppFlyingUIObjectTargetFactory : IFlyingUIObjectTargetFactory
	{
		public IFlyingUIObjectTarget MakeTarget(IReward reward)
		{
			var hudViews = new Dictionary<string, string>
			{
				{ DisplayValueManager.kCashKey, "HUD_CASH_IMAGE" },
				{ AppDisplayValueManager.kBoardwalkTicketsKey, "HUD_BOARDWALK_TICKETS_IMAGE" },
				{ AppDisplayValueManager.kMasteryStarsKey, "HUD_MASTERY_STAR_IMAGE" },
				{ AppDisplayValueManager.kMaterialStorageKey, "HUD_STORAGE_FLYING_OBJECT_TARGET" },
				{ AppDisplayValueManager.kBaseGoodsStorageKey, "HUD_RAW_GOODS_IMAGE" }
			};
			string hudView;
			RectTransform target = hudViews.TryGetValue(reward.DisplayValueKey() ?? string.Empty, out hudView) ? Registry<RectTransform>.Instance.NamedObject(hudView) : null;
			return target == null ? (IFlyingUIObjectTarget)NullFlyingUIObjectTarget.Instance : new FlyingUIObjectTarget(target.position, target.rect.size);
		}
	}
}
