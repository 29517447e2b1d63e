namespace Belsavel.Currency
{
	/// <summary>
	/// The game's two currencies. The code spells each several ways; every spelling of one
	/// currency has its value, so all reach the same balance: coins (CASH) and gems (FAVOR).
	/// </summary>
	public enum CurrencyType
	{
		CASH = 0,
		Cash = CASH,
		COIN = CASH,
		COINS = CASH,
		Coin = CASH,
		Coins = CASH,
		Credits = CASH,
		FAVOR = 1,
		Favor = FAVOR,
		FERTILIZE = FAVOR,
		GEMS = FAVOR,
		Gem = FAVOR,
		Gems = FAVOR,
		STARS = FAVOR,
	}
}
