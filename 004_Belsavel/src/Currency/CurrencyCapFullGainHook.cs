using Belsavel.Core;

namespace Belsavel.Currency
{
	public class CurrencyCapFullGainHook : IHook<ICurrencyAmount, long>
	{
		public long GetValue (ICurrencyAmount target, long baseValue)
		{
			int currencyId = target.CurrencyId;
			long capAmount = UserGameCurrencyCapMapFactory.GetCapMap ().GetCurrencyCapAmount (currencyId);
			// No maximum, gain hook doesn't affect final amount
			if (capAmount == 0L) {
				return baseValue;
			}

			long currencyAmount = CurrencyManager.Instance.GetUserCurrency (currencyId).Amount;
			// If gaining would not exceed cap, add the amount
			if ((capAmount - currencyAmount) >= baseValue) {
				return baseValue;
			}

			// If gaining would exceed cap, return 0
			return 0L;
		}
	}
}
