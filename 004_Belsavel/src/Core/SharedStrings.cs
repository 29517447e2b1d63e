namespace Belsavel.Core
{
	/// <summary>
	/// Texts the shared framework shows.
	/// </summary>
	public static class SharedStrings
	{
		/// <summary>
		/// Shown in place of a price of nothing.
		/// </summary>
		public const string NoCost = "Free";
	}
}
