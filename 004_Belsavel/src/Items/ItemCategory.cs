namespace Belsavel.Items
{
	/// <summary>
	/// Item categories the framework tells apart.
	/// </summary>
	public static class ItemCategory
	{
		public const int Trading = 10;
		/// <summary>
		/// Items that stand for a legacy currency; their subcategory is the CurrencyType.
		/// </summary>
		public const int Currency = 11;
		/// <summary>
		/// The resources a world event collects.
		/// </summary>
		public const int WorldEvent = 12;
		public const int Permit = 13;
	}

	public static class ItemSubCategory
	{
		public const int Trading = 1;
	}
}
