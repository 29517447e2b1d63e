using Belsavel.Core;
using Belsavel.Core.GameContext;

namespace Belsavel.Core
{
	/// <summary>
	/// The game's texts by key ("AppStrings").
	/// </summary>
	public class AppStrings : GameContextModel<AppStringsMessage, AppStrings>
	{
		/// <summary>
		/// The text for the key, formatted with the arguments when there are any; the key itself
		/// when there is no text for it.
		/// </summary>
		public string StringForKey(string key, params object[] args)
		{
			string text;
			if (!Data.data.TryGetValue(key, out text))
			{
				return key;
			}
			return args.Length == 0 ? text : string.Format(text, args);
		}
	}

	/// <summary>
	/// Texts shown from several places.
	/// </summary>
	public static class AppSharedStrings
	{
		public static string FailMessageTitle
		{
			get { return AppStrings.Instance.StringForKey("FAIL:TITLE"); }
		}

		public static string FailMessageBodyNotEnoughFavor
		{
			get { return AppStrings.Instance.StringForKey("FAIL:NOT_ENOUGH_FAVOR"); }
		}

		public static string FailMessageBodyNotEnoughCoins
		{
			get { return AppStrings.Instance.StringForKey("FAIL:NOT_ENOUGH_COINS"); }
		}

		public static string SuccessHeader
		{
			get { return AppStrings.Instance.StringForKey("SUCCESS:HEADER"); }
		}

		/// <summary>
		/// The bonus of a package, formatted with the amount.
		/// </summary>
		public static string CurrencyBonusAmount
		{
			get { return AppStrings.Instance.StringForKey("CURRENCY:BONUS_AMOUNT"); }
		}

		/// <summary>
		/// The gems bought, formatted with the amount.
		/// </summary>
		public static string CurrencyPurchaseFavorAmountConfirmation
		{
			get { return AppStrings.Instance.StringForKey("CURRENCY:PURCHASE_FAVOR_CONFIRMATION"); }
		}

		/// <summary>
		/// The coins bought, formatted with the amount.
		/// </summary>
		public static string CurrencyPurchaseCurrencyAmountConfirmation
		{
			get { return AppStrings.Instance.StringForKey("CURRENCY:PURCHASE_CURRENCY_CONFIRMATION"); }
		}

		/// <summary>
		/// The upgrade dialog's header, formatted with the building's name.
		/// </summary>
		public static string UpgradeIndustryHeader
		{
			get { return AppStrings.Instance.StringForKey("INDUSTRY:UPGRADE_HEADER"); }
		}

		/// <summary>
		/// What the upgrade does, formatted with the building's name.
		/// </summary>
		public static string UpgradeIndustry
		{
			get { return AppStrings.Instance.StringForKey("INDUSTRY:UPGRADE"); }
		}
	}
}
