/*
 * Holds one process-wide gain-hook factory that amounts fall back to when no gain hook of their
 * own is set; until SetDefaultGainHookFactory is called, each request returns a new NullHook.
 */
using Belsavel.Core;

namespace Belsavel.Currency
{
	public static class DefaultCurrencyAmountGainHookFactory
	{
		private static IDefaultCurrencyAmountGainHookFactory _gainHookFactory;

		public static IHook<ICurrencyAmount, long>
		GetDefaultGainHook (int currencyId)
		{
			if (_gainHookFactory == null) {
				return new NullHook<ICurrencyAmount, long> ();
			}
			return _gainHookFactory.GetDefaultGainHook (currencyId);
		}

		public static void
		SetDefaultGainHookFactory (IDefaultCurrencyAmountGainHookFactory gainHookFactory)
		{
			_gainHookFactory = gainHookFactory;
		}
	}
}
