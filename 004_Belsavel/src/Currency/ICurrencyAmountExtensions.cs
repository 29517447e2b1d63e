/*
 * Helpers on currency amounts: IsValid tells real amounts from the NullCurrencyAmount placeholder
 * by exact type, the name and thumbnail helpers look up the definition through
 * CurrencyManager.Instance, and ToString joins a list into name:amount pairs.
 */
using System.Collections.Generic;
using System.Linq;
using Belsavel.Currency;

namespace Belsavel.Currency
{
	public static class ICurrencyAmountExtensions
	{
		public static bool
		IsValid (this ICurrencyAmount amount)
		{
			return amount.GetType () != typeof (NullCurrencyAmount);
		}

		public static string
		GetCurrencyThumbnail (this ICurrencyAmount amount)
		{
			var currency = CurrencyManager.Instance.GetCurrency (amount.CurrencyId);
			return currency.Thumbnail;
		}

		public static string
		GetCurrencyName (this ICurrencyAmount amount)
		{
			var currency = CurrencyManager.Instance.GetCurrency (amount.CurrencyId);
			return currency.Name;
		}

		public static string ToString(this IList<ICurrencyAmount> amountList)
		{
			var stringList = new List<string> ();
			for (int i = 0; i < amountList.Count; i += 1) {
				var amount = amountList [i];
				stringList.Add (amount.GetCurrencyName() + ":" + amount.Amount);
			}
			// Two amounts give, for example, "A:5,B:2", and an empty list gives an empty string.
			return string.Join (",", stringList.ToArray ());
		}
	}
}
