using Belsavel.Core;

namespace Belsavel.Currency
{
	/// <summary>
	/// The part of the currency manager the board calls: the coin (cash) and gem (favor) balances
	/// of the user info. Currency/CurrencyManager.cs replaces this file when it comes into the
	/// build.
	/// </summary>
	public class CurrencyManager : Singleton<CurrencyManager>
	{
		/// <summary>
		/// A negative cost is refused; otherwise the balance must be at least the cost.
		/// </summary>
		public bool CheckIfUserCanAfford(int cost, CurrencyType currencyType)
		{
			return cost >= 0 && CurrencyMissing(cost, currencyType) <= 0;
		}

		/// <summary>
		/// The shortfall when positive, the surplus when negative.
		/// </summary>
		public int CurrencyMissing(int cost, CurrencyType currencyType)
		{
			return cost - CurrencyAmount(currencyType);
		}

		public bool SpendCurrency(int cost, CurrencyType currencyType)
		{
			if (!CheckIfUserCanAfford(cost, currencyType))
			{
				return false;
			}
			SetCurrencyAmount(CurrencyAmount(currencyType) - cost, currencyType);
			return true;
		}

		public void AddCurrency(int value, CurrencyType currencyType)
		{
			SetCurrencyAmount(CurrencyAmount(currencyType) + value, currencyType);
		}

		public int CurrencyAmount(CurrencyType currencyType)
		{
			switch (currencyType)
			{
			case CurrencyType.CASH:
				return UserInfo.Instance.Cash;
			case CurrencyType.FAVOR:
				return UserInfo.Instance.FavorAmount;
			}
			return 0;
		}

		private void SetCurrencyAmount(int value, CurrencyType currencyType)
		{
			switch (currencyType)
			{
			case CurrencyType.CASH:
				UserInfo.Instance.Cash = value;
				break;
			case CurrencyType.FAVOR:
				UserInfo.Instance.FavorAmount = value;
				break;
			}
		}
	}
}
