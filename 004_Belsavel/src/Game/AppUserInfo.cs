using Belsavel.Core;

namespace Belsavel.Game
{
	/// <summary>
	/// The game's part of the user's info: the city hall.
	/// </summary>
	public class AppUserInfo : GameContextModel<AppUserInfoMessage, AppUserInfo>
	{
		public UserGlobalCityHallInfoMessage UserGlobalCityHallInfo
		{
			get { return Data.userGlobalCityHallInfo; }
		}

		public int CityHallLevel
		{
			get { return Data.userGlobalCityHallInfo.cityHallLevelId; }
			set { Data.userGlobalCityHallInfo.cityHallLevelId = value; }
		}
	}
}
