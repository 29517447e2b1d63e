using System;
using Belsavel.Core;

namespace Belsavel.Currency
{
	public class CurrencyCapPartialGainHook : IHook<ICurrencyAmount, long>
	{
		public long GetValue (ICurrencyAmount target, long baseValue)
		{
			int currencyId = target.CurrencyId;
			long capAmount = UserGameCurrencyCapMapFactory.GetCapMap ().GetCurrencyCapAmount (currencyId);
			// No maximum, gain hook doesn't affect final amount
			if (capAmount == 0L) {
				// A cap of 0 means there is no limit for this currency.
				return baseValue;
			}

			long currencyAmount = CurrencyManager.Instance.GetUserCurrency (currencyId).Amount;
			// This should never be below 0, but always allow 0
			long remainder = Math.Max (capAmount - currencyAmount, 0L);

			// The gain is clamped to the room left. With a cap of 100 and a balance of 90, a gain
			// of 25 gives 10.
			return Math.Min (remainder, baseValue);
		}
	}
}
