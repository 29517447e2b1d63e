using Belsavel.Core;
using Belsavel.Core.GameContext;

namespace Belsavel.Game
{
	/// <summary>
	/// The game's texts by key ("AppStrings").
	/// </summary>
	public class AppStrings : GameContextModel<AppStringsMessage, AppStrings>
	{
		/// <summary>
		/// The text for the key, formatted with the arguments; the key itself when there is no
		/// text for it.
		/// </summary>
		public string StringForKey(string key, params object[] args)
		{
			string text;
			return Data.data.TryGetValue(key, out text) ? string.Format(text, args) : key;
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
	}
}
