using Belsavel.Core;

namespace Belsavel.Currency
{
	/// <summary>
	/// Every currency's gains fill up to its cap and no further.
	/// </summary>
	public class AppCurrencyAmountGainHookFactory : IDefaultCurrencyAmountGainHookFactory
	{
		public IHook<ICurrencyAmount, long> GetDefaultGainHook(int currencyId)
		{
			return new CurrencyCapPartialGainHook();
		}
	}
}
