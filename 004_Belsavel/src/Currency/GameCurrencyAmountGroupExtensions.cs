/*
 * Fills a group message from a cost or a reward: a cost also copies its RequiresAll flag, and both
 * replace currencyAmounts with a new array of new messages, one per amount, each holding the
 * amount's id and its Amount as reported, which is hook-adjusted for game amounts.
 */
namespace Belsavel.Currency
{
	public static class GameCurrencyAmountGroupExtensions
	{
		public static void
		InitializeFromICurrencyCost (this GameCurrencyAmountGroupMessage message,
			ICurrencyCost cost)
		{
			// Fill out the cost variables
			message.requireAll = cost.RequiresAll;
			InitializeFromCurrencyAmounts (message, cost.CurrencyAmounts);
		}

		public static void
		InitializeFromICurrencyReward (this GameCurrencyAmountGroupMessage message,
			ICurrencyReward currencyReward)
		{
			// requireAll on the message is left as it was.
			InitializeFromCurrencyAmounts (message, currencyReward.CurrencyAmounts);
		}

		private static void
		InitializeFromCurrencyAmounts (GameCurrencyAmountGroupMessage message,
			ICurrencyAmount[] amounts)
		{
			// Copy over all the amounts
			message.currencyAmounts = new GameCurrencyAmountMessage[amounts.Length];
			for (int i = 0; i < amounts.Length; i += 1) {
				var amount = amounts [i];
				var amountMessage = new GameCurrencyAmountMessage ();
				amountMessage.currencyId = amount.CurrencyId;
				amountMessage.amount = amount.Amount;
				message.currencyAmounts [i] = amountMessage;
			}
		}
	}
}
