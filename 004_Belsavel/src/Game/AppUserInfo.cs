using System;
using Belsavel.Core;

namespace Belsavel.Game
{
	/// <summary>
	/// The game's part of the user's info: the city hall. A change of level is announced.
	/// </summary>
	public class AppUserInfo : GameContextModel<AppUserInfoMessage, AppUserInfo>, ICityHallLevelDatasource
	{
		public enum AppUserInfoKeyType
		{
			CityHallLevel
		}

		public static event Action<AppUserInfoKeyType> OnAppUserInfoChanged = delegate { };

		public UserGlobalCityHallInfoMessage UserGlobalCityHallInfo
		{
			get { return Data.userGlobalCityHallInfo; }
		}

		public int CityHallLevel
		{
			get { return Data.userGlobalCityHallInfo.cityHallLevelId; }
			set
			{
				Data.userGlobalCityHallInfo.cityHallLevelId = value;
				OnAppUserInfoChanged(AppUserInfoKeyType.CityHallLevel);
			}
		}

		/// <summary>
		/// An upgrade is ready once sped up, or once the next level's build time has passed since
		/// it started.
		/// </summary>
		public bool IsCityHallReadyToComplete(long now)
		{
			UserGlobalCityHallInfoMessage info = UserGlobalCityHallInfo;
			if (info.upgradeStatus == AppServerConstants.CityHallStatus.SpedUp)
			{
				return true;
			}
			CityHallLevelMessage nextLevel = GameContextModel<CityHallLevelDictionaryMessage, CityHallLevelList>.Instance.LoadLevelInfoById(CityHallLevel + 1);
			return info.upgradeStatus == AppServerConstants.CityHallStatus.Upgrading && nextLevel != null && info.upgradeStartTime + nextLevel.buildMaturity <= now;
		}
	}
}
