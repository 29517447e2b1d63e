namespace Belsavel.Shop
{
	/// <summary>
	/// What a shop product is; a store product message names it by its number.
	/// </summary>
	public enum StoreProductType
	{
		CoinPackage = 0,
		FavorPackage = 1,
		Bundle = 2
	}
}
