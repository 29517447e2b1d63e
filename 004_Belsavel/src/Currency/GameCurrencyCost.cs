using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Items;

namespace Belsavel.Currency
{
	/// <summary>
	/// A set of currency amounts that are either all required or where any one of them will do.
	/// </summary>
	public class GameCurrencyCost : ICurrencyCost, IConfigurable<GameCurrencyAmountGroupMessage>
	{
		/// ICurrencyCost Properties
		public ICurrencyAmount[] CurrencyAmounts { get; private set; }

		public bool RequiresAll { get; private set; }

		/// <summary>
		/// Used by Clone, which fills the properties itself.
		/// </summary>
		public GameCurrencyCost ()
		{

		}

		public GameCurrencyCost (GameCurrencyAmountGroupMessage data)
		{
			Configure (data);
		}

		public static ICurrencyCost CreateGameCurrencyCost (GameCurrencyAmountGroupMessage message)
		{
			// Ensure we have a cost
			if (message == null) {
				return NullCurrencyCost.Instance;
			}
			return new GameCurrencyCost (message);
		}

		public GameCurrencyCost Clone ()
		{
			var newCost = new GameCurrencyCost ();
			newCost.CurrencyAmounts = new ICurrencyAmount[CurrencyAmounts.Length];
			for (int i = 0; i < CurrencyAmounts.Length; i += 1) {
				var spendingCurrency = new GameCurrencyAmount (CurrencyAmounts [i].CurrencyId,
					CurrencyAmounts [i].Amount);
				newCost.CurrencyAmounts [i] = spendingCurrency;
			}
			newCost.RequiresAll = RequiresAll;
			return newCost;
		}

		public void
		Configure (GameCurrencyAmountGroupMessage message)
		{
			// Default to an empty cost (free)
			if (message == null) {
				// A null message gives an empty cost that requires all, which every check will
				// pass as free.
				CurrencyAmounts = new ICurrencyAmount[0];
				RequiresAll = true;
				return;
			}
			CurrencyAmounts = new ICurrencyAmount[message.currencyAmounts.Length];
			for (int i = 0; i < message.currencyAmounts.Length; i += 1) {
				var amount = new GameCurrencyAmount (message.currencyAmounts [i]);
				CurrencyAmounts [i] = amount;
			}
			RequiresAll = message.requireAll;
		}

		public ICurrencyCost
		AddCost (ICurrencyCost addedCost)
		{
			var costCopy = Clone ();

			/// Add the second cost to the first cost
			if (costCopy.RequiresAll != addedCost.RequiresAll) {
				/// If they don't match, return the original cost unmodified.
				return costCopy;
			}

			var currencyAmounts = new List<ICurrencyAmount> (costCopy.CurrencyAmounts);
			for (int i = 0; i < addedCost.CurrencyAmounts.Length; i += 1) {
				// We can't combine every currencyAmount,
				// but if there's a partial, combine it and stop
				bool foundCombinableCurrency = false;
				for (int j = 0; j < currencyAmounts.Count; j += 1) {
					// An amount with the same id merges into the first matching entry. Its gain
					// hook still applies, so the merged total can be less than the sum.
					if (currencyAmounts [j].CanGain (addedCost.CurrencyAmounts [i])) {
						currencyAmounts [j].Gain (addedCost.CurrencyAmounts [i]);
						foundCombinableCurrency = true;
						break;
					}
				}

				// If we couldn't combine the amounts, just add it to the total amount list.
				if (!foundCombinableCurrency) {
					// The added object itself goes in, not a copy, so later changes to the
					// combined cost can change addedCost.
					currencyAmounts.Add (addedCost.CurrencyAmounts [i]);
				}
			}

			costCopy.CurrencyAmounts = currencyAmounts.ToArray ();
			return costCopy;
		}
	}
}
