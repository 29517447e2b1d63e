using Belsavel.Core;
using Belsavel.Core.GameContext;

namespace Belsavel.Game
{
	/// <summary>
	/// Criterion to check if current user hit the min city hall level to unlock a cell board item.
	/// </summary>
	public class CriterionUserMeetsMinCityHallLevel<T> : ICriterion<T>
		where T : Belsavel.Items.ICellBoardItem
	{
		public CriterionUserMeetsMinCityHallLevel()
		{
		}

		/// <summary>
		/// Met when the current City Hall level is at least the item's required level.
		/// </summary>
		public bool IsCriterionMet(T cellBoardItem)
		{
			var appItem = Belsavel.Items.ItemFactory.LoadById<Belsavel.Game.Items.IAppItem>(cellBoardItem.ItemId);
			var currentCityHallLevel = GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.CityHallLevel;
			if (currentCityHallLevel >= appItem.RequiredCityHallLevel)
			{
				return true;
			}
			return false;
		}
	}
}
