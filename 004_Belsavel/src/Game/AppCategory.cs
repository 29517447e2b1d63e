namespace Belsavel.Game
{
	/// <summary>
	/// The item categories the game code tells apart.
	/// </summary>
	public static class AppCategory
	{
		public const int ROAD = 2;
		public const int HOUSE = 3;
	}
}
