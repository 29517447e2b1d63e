using Belsavel.Core;

namespace Belsavel.Currency
{
	/// <summary>
	/// A currency the catalogue lacks: id 0, no name, no image.
	/// </summary>
	public class NullCurrency : ICurrency
	{
		public int CurrencyId
		{
			get { return 0; }
		}

		public string Name
		{
			get { return string.Empty; }
		}

		public string Thumbnail
		{
			get { return string.Empty; }
		}

		public int SourceItemId
		{
			get { return 0; }
		}
	}

	/// <summary>
	/// A currency the user has never held: nothing, from which only nothing can be spent, and to
	/// which nothing can be added.
	/// </summary>
	public class NullCurrencyAmount : ICurrencyAmount
	{
		private static readonly HookList<ICurrencyAmount, long> _noHooks = new SummatedLongHookList<ICurrencyAmount>();

		public int CurrencyId
		{
			get { return 0; }
		}

		public long Amount
		{
			get { return 0L; }
		}

		public HookList<ICurrencyAmount, long> AmountHookList
		{
			get { return _noHooks; }
		}

		public IHook<ICurrencyAmount, long> GainHook
		{
			get { return new NullHook<ICurrencyAmount, long>(); }
			set { }
		}

		public bool CanSpend(ICurrencyAmount spentAmount)
		{
			return spentAmount.Amount == 0L;
		}

		public bool Spend(ICurrencyAmount spentAmount)
		{
			return CanSpend(spentAmount);
		}

		public bool CanGain(ICurrencyAmount gainedAmount)
		{
			return false;
		}

		public bool Gain(ICurrencyAmount gainedAmount)
		{
			return false;
		}
	}

	/// <summary>
	/// No cost: nothing to pay.
	/// </summary>
	public class NullCurrencyCost : ICurrencyCost
	{
		public static readonly NullCurrencyCost Instance = new NullCurrencyCost();

		public ICurrencyAmount[] CurrencyAmounts
		{
			get { return new ICurrencyAmount[0]; }
		}

		public bool RequiresAll
		{
			get { return true; }
		}
	}

	/// <summary>
	/// No reward: nothing to gain.
	/// </summary>
	public class NullCurrencyReward : ICurrencyReward
	{
		public static readonly NullCurrencyReward Instance = new NullCurrencyReward();

		public ICurrencyAmount[] CurrencyAmounts
		{
			get { return new ICurrencyAmount[0]; }
		}
	}

	/// <summary>
	/// No caps: every currency reads as unlimited, and no cap can be raised.
	/// </summary>
	public class NullUserGameCurrencyCapMap : IUserGameCurrencyCapMap
	{
		public static readonly NullUserGameCurrencyCapMap Instance = new NullUserGameCurrencyCapMap();

		public long GetCurrencyCapAmount(int currencyId)
		{
			return 0L;
		}

		public bool AddToCurrencyCapAmount(ICurrencyReward addReward)
		{
			return false;
		}
	}
}
