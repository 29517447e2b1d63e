using System.Collections.Generic;
using System.Collections.ObjectModel;
using Belsavel.Core;
using Belsavel.Items;

namespace Belsavel.Currency
{
	/// <summary>
	/// A currency of the catalogue.
	/// </summary>
	public interface ICurrency
	{
		int CurrencyId { get; }
		string Name { get; }
		string Thumbnail { get; }
		int SourceItemId { get; }
	}

	/// <summary>
	/// An amount of one currency: a balance, a cost or a reward.
	/// </summary>
	public interface ICurrencyAmount
	{
		int CurrencyId { get; }
		long Amount { get; }
		HookList<ICurrencyAmount, long> AmountHookList { get; }
		IHook<ICurrencyAmount, long> GainHook { get; set; }
		bool CanSpend(ICurrencyAmount spentAmount);
		bool Spend(ICurrencyAmount spentAmount);
		bool CanGain(ICurrencyAmount gainedAmount);
		bool Gain(ICurrencyAmount gainedAmount);
	}

	/// <summary>
	/// Amounts to pay: all of them when RequiresAll, else any one of them.
	/// </summary>
	public interface ICurrencyCost
	{
		ICurrencyAmount[] CurrencyAmounts { get; }
		bool RequiresAll { get; }
	}

	public interface ICurrencyReward
	{
		ICurrencyAmount[] CurrencyAmounts { get; }
	}

	/// <summary>
	/// The most of one currency the user may hold; 0 means no limit.
	/// </summary>
	public interface ICurrencyCap
	{
		int CurrencyId { get; }
		long GetCapAmount();
		bool CanAddToCapAmount(ICurrencyAmount amount);
		void AddToCapAmount(ICurrencyAmount amount);
	}

	public interface IUserGameCurrencyCapMap
	{
		long GetCurrencyCapAmount(int currencyId);
		bool AddToCurrencyCapAmount(ICurrencyReward addReward);
	}

	public interface IDefaultCurrencyAmountGainHookFactory
	{
		IHook<ICurrencyAmount, long> GetDefaultGainHook(int currencyId);
	}

	/// <summary>
	/// Prices time in gems.
	/// </summary>
	public interface ICurrencyConverter
	{
		int ProratedFertilizeCost(int maturity, int baseFertilizeCost, int secondsToMaturity, int timeInterval = 1);
	}

	/// <summary>
	/// Prices an amount of a currency in gems through the packages the shop sells.
	/// </summary>
	public interface ICurrencyPackageConverter
	{
		int FavorCostForCurrency(int quantityNeeded, CurrencyType currencyType);
		int RewardAmountForCurrency(int quantityNeeded, CurrencyType currencyType);
		IEnumerable<IItem> PurchaseListForCurrency(int quantityNeeded, CurrencyType currencyType);
	}

	/// <summary>
	/// The user's currencies: the catalogue, the balances, and the legacy coin and gem path.
	/// </summary>
	public interface ICurrencyManager
	{
		bool CheckIfUserCanAfford(ICurrencyCost cost, int currencyId);
		bool CheckIfUserCanAffordAll(ICurrencyCost cost);
		bool SpendCurrency(ICurrencyCost cost, int currencyId);
		bool SpendAllCurrency(ICurrencyCost cost);
		bool GainCurrency(ICurrencyReward currencyReward);
		bool GainCurrency(ICurrencyAmount currencyAmount);
		IEnumerable<ICurrency> GetAvailableCurrencies();
		ICurrency GetCurrency(int currencyId);
		ICurrencyAmount GetUserCurrency(int currencyId);
		ReadOnlyCollection<ICurrencyAmount> GetUserCurrencyList();
		bool CheckIfUserCanAfford(int cost, CurrencyType currencyType);
		int CurrencyMissing(int cost, CurrencyType currencyType);
		bool SpendCurrency(int cost, CurrencyType currencyType);
		void AddCurrency(int value, CurrencyType currencyType);
		int CurrencyAmount(CurrencyType currencyType);
		string FormatCurrencyString(int amount);
		int FavorCostForCurrency(int quantityNeeded, CurrencyType currencyType);
		int RewardAmountForCurrency(int quantityNeeded, CurrencyType currencyType);
		IEnumerable<IItem> PurchaseListForCurrency(int quantityNeeded, CurrencyType currencyType);
	}

	public static class ICurrencyCostExtensions
	{
		/// <summary>
		/// A cost that names at least one amount.
		/// </summary>
		public static bool IsValid(this ICurrencyCost cost)
		{
			return cost.CurrencyAmounts.Length > 0;
		}

		/// <summary>
		/// The cost's one amount (the first, when it names several).
		/// </summary>
		public static ICurrencyAmount GetSingularCurrencyAmount(this ICurrencyCost cost)
		{
			return cost.CurrencyAmounts[0];
		}

		public static bool ContainsCurrency(this ICurrencyCost cost, int currencyId)
		{
			return cost.GetCurrencyAmount(currencyId).IsValid();
		}

		/// <summary>
		/// The cost's amount of the currency, or a NullCurrencyAmount when it names none.
		/// </summary>
		public static ICurrencyAmount GetCurrencyAmount(this ICurrencyCost cost, int currencyId)
		{
			foreach (ICurrencyAmount amount in cost.CurrencyAmounts)
			{
				if (amount.CurrencyId == currencyId)
				{
					return amount;
				}
			}
			return new NullCurrencyAmount();
		}
	}

	/// <summary>
	/// A cap read from the user's cap list; raising it writes the message.
	/// </summary>
	public class UserGameCurrencyCap : ICurrencyCap
	{
		private readonly UserGameCurrencyCapMessage _message;

		public UserGameCurrencyCap(UserGameCurrencyCapMessage message)
		{
			_message = message;
		}

		public int CurrencyId
		{
			get { return _message.currencyId; }
		}

		public long GetCapAmount()
		{
			return _message.capAmount;
		}

		public bool CanAddToCapAmount(ICurrencyAmount amount)
		{
			return amount.CurrencyId == CurrencyId && amount.Amount >= 0;
		}

		public void AddToCapAmount(ICurrencyAmount amount)
		{
			_message.capAmount += amount.Amount;
		}
	}
}
