namespace Belsavel.Game
{
	/// <summary>
	/// The item categories the game code tells apart.
	/// </summary>
	public static class AppCategory
	{
		public const int ROAD = 2;
		public const int HOUSE = 3;
		public const int BUSINESS = 4;
		public const int GROUND = 7;
		public const int WALL = 8;
		public const int WALL_DECORATION = 9;
		public const int POI = 17;
	}
}
