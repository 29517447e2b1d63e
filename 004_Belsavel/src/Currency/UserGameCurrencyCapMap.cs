using System;
using System.Collections.Generic;
using Belsavel.Core;

namespace Belsavel.Currency
{
	public class
	UserGameCurrencyCapMap : GameContextModel<UserGameCurrencyCapListMessage>, IUserGameCurrencyCapMap
	{
		public const string kUserCurrencyCapListPropertyName = "UserCurrencyCapList";

		Dictionary <int, ICurrencyCap> _currencyCapMap = new Dictionary <int, ICurrencyCap> ();

		#region IUserGameCurrencyCapMap Methods
		public long
		GetCurrencyCapAmount (int currencyId)
		{
			if (!_currencyCapMap.ContainsKey (currencyId)) {
				// A currency with no entry gets 0, and the hooks read that as "no cap".
				return 0L;
			}
			return _currencyCapMap [currencyId].GetCapAmount ();
		}

		public bool
		AddToCurrencyCapAmount (ICurrencyReward addReward)
		{
			// The first pass checks every currency before anything is added, so a reward that
			// fails leaves all caps as they were. It may still have created zero-value entries
			// along the way.
			for (int i = 0; i < addReward.CurrencyAmounts.Length; i += 1) {
				var currencyAmount = addReward.CurrencyAmounts [i];
				var cap = _currencyCapMap.GetValueOrDefault (currencyAmount.CurrencyId);
				// A missing cap is created at 0 and committed to Data so that it is saved with the
				// model.
				if (cap == null) {
					var capMessage = new UserGameCurrencyCapMessage (currencyAmount.CurrencyId, 0L);
					cap = new UserGameCurrencyCap (capMessage);
					_currencyCapMap [currencyAmount.CurrencyId] = cap;

					// Add the new zero entry to the model data
					if (Data != null) {
						Data.values = Data.values ?? new UserGameCurrencyCapMessage[0];
						Array.Resize (ref Data.values, Data.values.Length + 1);
						Data.values [Data.values.Length - 1] = capMessage;
					}
				}

				if (!cap.CanAddToCapAmount (currencyAmount)) {
					/// Don't pass go, don't collect $200
					return false;
				}
			}

			// Since we didn't encounter a cap issue, we can add all the amounts
			for (int i = 0; i < addReward.CurrencyAmounts.Length; i += 1) {
				var currencyAmount = addReward.CurrencyAmounts [i];
				var cap = _currencyCapMap.GetValueOrDefault (currencyAmount.CurrencyId);
				cap.AddToCapAmount (currencyAmount);
			}

			return true;
		}
		#endregion

		#region Protobuf Data Access
		protected override void
		HandleDataUpdated (UserGameCurrencyCapListMessage data)
		{
			/// We reset all currency data when the user data is updated.
			/// Since we get the currency count as part of the DataUpdated call,
			/// We shouldn't need to updates.
			_currencyCapMap.Clear ();

			if (data == null || data.values == null) {
				return;
			}

			for (int i = 0; i < data.values.Length; i += 1) {
				var userGameCap = new UserGameCurrencyCap (data.values [i]);
				_currencyCapMap [userGameCap.CurrencyId] = userGameCap;
			}
		}
		#endregion
	}
}
