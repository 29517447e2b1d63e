/*
 * Adds a minimum city hall level check and an early-unlock check to the shared cell board item
 * unlock criteria.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.Items;

namespace Belsavel.Game
{
	public class AppCriteria : MonoBehaviour
	{
		public static void RegisterCriteria()
		{
			// Implement additional criteria for cellboard item unlocks
			// City Hall
			var isUnlockedAtCityHall = new CriterionUserMeetsMinCityHallLevel<ICellBoardItem>();
			CellBoardItemCriteria.isUnlockedCriteria.And(isUnlockedAtCityHall);

			// Grant early unlock
			var isNotEarlyUnlocked = new CriterionItemNeedsEarlyUnlock<ICellBoardItem>();
			var isAlreadyUnlocked = new CriterionItemIsUnlocked<ICellBoardItem>();
			// Fails only for an item that needs an early unlock and is not yet unlocked. Any other
			// item passes this check.
			CellBoardItemCriteria.isUnlockedCriteria.And(
				isAlreadyUnlocked.Or(isNotEarlyUnlocked.Not()));
		}
	}
}
