namespace Belsavel.Game
{
	/// <summary>
	/// Values the server stores as numbers.
	/// </summary>
	public static class AppServerConstants
	{
		/// <summary>
		/// UserGlobalCityHallInfoMessage.upgradeStatus, as CityHallUpgradeStatus numbers it.
		/// </summary>
		public static class CityHallStatus
		{
			public const int Normal = (int)CityHallUpgradeStatus.None;
			public const int Upgrading = (int)CityHallUpgradeStatus.InProgress;
			public const int SpedUp = (int)CityHallUpgradeStatus.SpedUp;
		}
	}

	/// <summary>
	/// Where a BuyAllItems change event's purchase was made.
	/// </summary>
	public static class AppBuyAllItemsChangeEventSource
	{
		public const int COIN_UPSELL = 1;
		public const int STORAGE_UPGRADE = 2;
		public const int EXPANSION = 3;
		public const int INDUSTRY_UPGRADE = 4;
	}
}
