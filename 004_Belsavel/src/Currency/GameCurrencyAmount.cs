/*
 * Balance of one currency kept in a message. The reported Amount is the stored value passed
 * through the amount hook list, while the stored value itself changes only through Spend and Gain.
 * Both first validate the other amount (same currency id, non-negative, and for spending a large
 * enough balance) and then change the stored raw amount.
 */
using System;
using Belsavel.Core;

namespace Belsavel.Currency
{
	public class GameCurrencyAmount : ICurrencyAmount, IConfigurable<GameCurrencyAmountMessage>
	{
		private const string kFeatureName = "Currency";
		GameCurrencyAmountMessage _message;
		IHook<ICurrencyAmount, long> _gainHook;
		HookList<ICurrencyAmount, long> _amountHookList = new SummatedLongHookList<ICurrencyAmount>();

		public GameCurrencyAmount (GameCurrencyAmountMessage data)
		{
			Configure (data);
		}

		public GameCurrencyAmount (int currencyId, long amount)
		{
			// This constructor builds its own message instead of going through Configure.
			_message = new GameCurrencyAmountMessage (currencyId, amount);
		}

		#region ICurrencyAmount implementation
		public HookList<ICurrencyAmount, long>
		AmountHookList
		{
			get {
				return _amountHookList;
			}
		}

		public IHook<ICurrencyAmount, long>
		GainHook
		{
			get {
				// The default hook is fetched from the factory on each access and is not stored,
				// so a factory set later still takes effect.
				if (_gainHook == null) {
					return DefaultCurrencyAmountGainHookFactory.GetDefaultGainHook (CurrencyId);
				}
				return _gainHook;
			}
			set {
				_gainHook = value;
			}
		}

		public int
		CurrencyId
		{
			get {
				return _message.currencyId;
			}
		}

		public long
		Amount
		{
			get {
				// Hooks added to AmountHookList change what callers see without changing
				// _message.amount.
				return AmountHookList.Apply (this, _message.amount);
			}
		}
		#endregion

		public void
		Configure (GameCurrencyAmountMessage message)
		{
			_message = message;
		}

		#region Currency Amount Manipulation
		public bool
		CanSpend (ICurrencyAmount spentAmount)
		{
			return CanSpendInternal (spentAmount, false);
		}

		public bool
		Spend (ICurrencyAmount spentAmount)
		{
			if (!CanSpendInternal (spentAmount, true)) {
				return false;
			}

			// The check compares hook-adjusted values but the subtraction uses the raw stored
			// amount, and Max keeps the stored value at zero or above; e.g. raw 5 with hooks
			// reporting 8, spending 8 leaves 0 rather than -3.
			_message.amount = Math.Max (0L, _message.amount - spentAmount.Amount);
			return true;
		}

		public bool
		CanGain (ICurrencyAmount gainedAmount)
		{
			return CanGainInternal (gainedAmount, false);
		}

		public bool
		Gain (ICurrencyAmount gainedAmount)
		{
			if (!CanGainInternal (gainedAmount, true)) {
				return false;
			}

			// The gained amount's own hook, with this balance as target, decides what is added;
			// e.g. cap 100 and balance 90, gaining 20 adds 10 with the partial cap hook and 0 with
			// the full cap hook, and Gain still returns true.
			_message.amount += gainedAmount.GainHook.GetValue (this, gainedAmount.Amount);
			return true;
		}

		private bool
		CanSpendInternal (ICurrencyAmount spentAmount, bool logError)
		{
			if (CurrencyId != spentAmount.CurrencyId) {
				return false;
			}

			if (Amount < spentAmount.Amount) {
				return false;
			}
			if (spentAmount.Amount < 0L) {
				return false;
			}

			return true;
		}

		private bool
		CanGainInternal (ICurrencyAmount gainedAmount, bool logError)
		{
			if (CurrencyId != gainedAmount.CurrencyId) {
				return false;
			}

			if (gainedAmount.Amount < 0L) {
				return false;
			}

			return true;
		}
		#endregion
	}
}
