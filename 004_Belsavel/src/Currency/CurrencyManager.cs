/*
 * Keeps the catalogue of currency definitions and the user's balances in two private game-context
 * maps, which InitGameContextModel creates and which are rebuilt whenever their data updates.
 * Affordability checks read balances through GetUserCurrency, spending and gaining change the user
 * map, and the static UserCurrencyChanged event is raised afterwards. A cost either requires every
 * listed currency, handled by the All methods, or lets the caller pick one currency from it, and
 * each kind of method refuses the other kind of cost. A second set of int-based methods reads and
 * writes cash and favor directly on the user info model and never touches the maps.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Currency;
using Belsavel.Items;

namespace Belsavel.Currency
{
	[Serializable]
	public class CurrencyManager : Singleton <CurrencyManager>, IGameContextModel, ICurrencyManager
	{
		public ICurrencyPackageConverter currencyPackageConverter;

		/// <summary>
		/// Starts with an empty handler so it can be raised without a null check.
		/// </summary>
		public static event System.Action UserCurrencyChanged = () => {};

		[UnityEngine.SerializeField]
		private UserCurrencyMap _userCurrencyMap;

		[UnityEngine.SerializeField]
		private CurrencyMap _currencyMap;

		protected override void
		OnDestroy ()
		{
			// Both maps are disposed and dropped before the base teardown runs.
			if (_userCurrencyMap != null) {
				_userCurrencyMap.Dispose ();
				_userCurrencyMap = null;
			}
			if (_currencyMap != null) {
				_currencyMap.Dispose ();
				_currencyMap = null;
			}

			base.OnDestroy ();
		}

		#region ICurrencyManager Methods
		public bool
		CheckIfUserCanAfford (ICurrencyCost cost, int currencyId)
		{
			// A cost that requires all of its currencies is refused here and must go through
			// CheckIfUserCanAffordAll; a currency the cost does not list also yields false.
			if (cost.RequiresAll) {
				return false;
			}
			if (!cost.ContainsCurrency (currencyId)) {
				return false;
			}

			// GetUserCurrency never returns null: a currency the user has no balance for comes
			// back as a NullCurrencyAmount, and its CanSpend decides the answer.
			ICurrencyAmount currencyAmount = GetUserCurrency (currencyId);
			ICurrencyAmount costAmount = cost.GetCurrencyAmount (currencyId);
			return currencyAmount.CanSpend (costAmount);
		}

		public bool
		CheckIfUserCanAffordAll (ICurrencyCost cost)
		{
			// Only all-required costs are accepted here, the mirror of the single-currency check.
			if (!cost.RequiresAll) {
				return false;
			}

			ICurrencyAmount[] amounts = cost.CurrencyAmounts;
			// Every listed currency must be affordable, and the first shortfall ends the check; a
			// cost with no amounts passes.
			for (int i = 0; i < amounts.Length; i += 1) {
				int costCurrencyId = amounts [i].CurrencyId;
				ICurrencyAmount currencyAmount = GetUserCurrency (costCurrencyId);
				if (!currencyAmount.CanSpend (amounts [i])) {
					return false;
				}
			}
			return true;
		}

		public bool
		SpendCurrency (ICurrencyCost cost, int currencyId)
		{
			// The check is repeated here so a caller cannot spend without an affordability test.
			if (!CheckIfUserCanAfford (cost, currencyId)) {
				return false;
			}

			ICurrencyAmount costAmount = cost.GetCurrencyAmount (currencyId);
			// The map's result is returned, but the event is raised whether or not the spend
			// succeeded.
			var spent = _userCurrencyMap.SpendCurrency (costAmount);
			UserCurrencyChanged();
			return spent;
		}

		public bool
		SpendAllCurrency (ICurrencyCost cost)
		{
			if (!CheckIfUserCanAffordAll (cost)) {
				return false;
			}

			// Every amount was checked up front, so the result of each spend is not consulted, and
			// the event is raised once after the loop.
			ICurrencyAmount[] amounts = cost.CurrencyAmounts;
			for (int i = 0; i < amounts.Length; i += 1) {
				_userCurrencyMap.SpendCurrency (amounts [i]);
			}
			UserCurrencyChanged();
			return true;
		}

		public bool
		GainCurrency (ICurrencyReward currencyReward)
		{
			var amounts = currencyReward.CurrencyAmounts;
			bool success = true;
			for (int i = 0; i < amounts.Length; i += 1) {
				// Each amount is attempted even after an earlier one fails; the overload raises
				// UserCurrencyChanged for every amount, and it is raised once more after the loop.
				if (!GainCurrency (amounts[i])) {
					success = false;
				}
			}

			UserCurrencyChanged();
			return success;
		}

		public bool
		GainCurrency (ICurrencyAmount currencyAmount)
		{
			// The map creates a zero balance for a currency the user does not hold yet, so gaining
			// a new currency still works.
			bool success = _userCurrencyMap.GainCurrency (currencyAmount);
			UserCurrencyChanged();
			return success;
		}

		public IEnumerable<ICurrency>
		GetAvailableCurrencies ()
		{
			return _currencyMap.CurrencyEnumerable;
		}

		public ICurrency
		GetCurrency (int currencyId)
		{
			return _currencyMap.GetCurrency (currencyId);
		}

		public ICurrencyAmount
		GetUserCurrency (int currencyId)
		{
			return _userCurrencyMap.GetUserCurrency (currencyId);
		}

		public ReadOnlyCollection<ICurrencyAmount>
		GetUserCurrencyList ()
		{
			return _userCurrencyMap.GetUserCurrencyList ();
		}
		#endregion

		#region ICurrencyManager Methods (Backward Compatability Hack)
		public bool
		CheckIfUserCanAfford (int cost, CurrencyType currencyType)
		{
			// Example: cost 50 with 30 cash gives 20 missing, so false; cost 30 gives 0 missing,
			// so true. Negative costs are always refused.
			return cost >= 0 && CurrencyMissing (cost, currencyType) <= 0;
		}

		public int
		CurrencyMissing (int cost, CurrencyType currencyType)
		{
			// A positive result is the shortfall; zero or negative means the user has enough.
			return cost - CurrencyAmount (currencyType);
		}

		public bool
		SpendCurrency (int cost, CurrencyType currencyType)
		{
			if (!CheckIfUserCanAfford (cost, currencyType)) {
				return false;
			}
			int newAmount = CurrencyAmount (currencyType) - cost;

			SetCurrencyAmount (newAmount, currencyType);
			return true;
		}

		public void
		AddCurrency (int value, CurrencyType currencyType)
		{
			int newAmount = CurrencyAmount (currencyType) + value;
			SetCurrencyAmount (newAmount, currencyType);
		}

		public int
		CurrencyAmount (CurrencyType currencyType)
		{
			// Currency types other than CASH and FAVOR read as 0.
			int result = 0;
			switch (currencyType) {
			case CurrencyType.CASH:
				result = GameContextModel<IUserInfoMessage, UserInfo>.Instance.Cash;
				break;
			case CurrencyType.FAVOR:
				result = GameContextModel<IUserInfoMessage, UserInfo>.Instance.FavorAmount;
				break;
			}
			return result;
		}

		public string
		FormatCurrencyString (int amount)
		{
			if (amount <= 0) {
				return SharedStrings.NoCost;
			}
			// The "n0" format adds group separators and drops decimals according to the current
			// culture, e.g. 1234567 becomes "1,234,567" under en-US.
			return amount.ToString ("n0");
		}

		public int
		FavorCostForCurrency (int quantityNeeded, CurrencyType currencyType)
		{
			// These three methods pass straight through to the converter assigned to
			// currencyPackageConverter.
			return currencyPackageConverter.FavorCostForCurrency (quantityNeeded, currencyType);
		}

		public int
		RewardAmountForCurrency (int quantityNeeded, CurrencyType currencyType)
		{
			return currencyPackageConverter.RewardAmountForCurrency (quantityNeeded, currencyType);
		}

		public IEnumerable<IItem>
		PurchaseListForCurrency (int quantityNeeded, CurrencyType currencyType)
		{
			return currencyPackageConverter.PurchaseListForCurrency (quantityNeeded, currencyType);
		}

		private void
		SetCurrencyAmount (int value, CurrencyType currencyType)
		{
			// Currency types other than CASH and FAVOR are ignored, so nothing is written for
			// them.
			switch (currencyType) {
			case CurrencyType.CASH:
				GameContextModel<IUserInfoMessage, UserInfo>.Instance.Cash = value;
				break;
			case CurrencyType.FAVOR:
				GameContextModel<IUserInfoMessage, UserInfo>.Instance.FavorAmount = value;
				break;
			}
		}
		#endregion

		#region IGameContextModel methods
		public void
		InitGameContextModel (IGameContextController gcController)
		{
			// Each map is given its property-name constant and marked optional before it is
			// initialised; definitions are then cached as System data and the user's balances as
			// User data.
			_currencyMap = new CurrencyMap ();
			_currencyMap.PropertyName = CurrencyMap.kCurrencyListPropertyName;
			_currencyMap.Optional = true;
			_currencyMap.InitGameContextModel (gcController);
			_currencyMap.CacheType = CacheDataType.System;

			_userCurrencyMap = new UserCurrencyMap ();
			_userCurrencyMap.PropertyName = UserCurrencyMap.kUserCurrencyListPropertyName;
			_userCurrencyMap.Optional = true;
			_userCurrencyMap.InitGameContextModel (gcController);
			_userCurrencyMap.CacheType = CacheDataType.User;
		}

		#endregion

		#region Currency Map
		[Serializable]
		private class CurrencyMap : GameContextModel<GameCurrencyListMessage>
		{
			public const string kCurrencyListPropertyName = "CurrencyList";

			Dictionary <int, ICurrency> _currencyMap = new Dictionary <int, ICurrency> ();

			public IEnumerable<ICurrency>
			CurrencyEnumerable
			{
				get {
					return _currencyMap.Values;
				}
			}

			public ICurrency
			GetCurrency (int currencyId)
			{
				// An unknown id yields a new NullCurrency on each call rather than null.
				if (!_currencyMap.ContainsKey (currencyId)) {
					return new NullCurrency ();
				}
				return _currencyMap [currencyId];
			}

			protected override void
			HandleDataUpdated (GameCurrencyListMessage data)
			{
				// The map is cleared first, so null data or a null values array leaves it empty;
				// for a duplicate id the later entry wins.
				_currencyMap.Clear ();
				if (data == null || data.values == null) {
					return;
				}

				for (int i = 0; i < data.values.Length; i += 1) {
					var currency = new GameCurrency (data.values [i]);
					_currencyMap [currency.CurrencyId] = currency;
				}
			}
		}
		#endregion

		#region User Currency Map
		[Serializable]
		private class UserCurrencyMap : GameContextModel<UserGameCurrencyListMessage>
		{
			public const string kUserCurrencyListPropertyName = "UserCurrencyList";

			Dictionary <int, ICurrencyAmount> _userCurrencyInventory = new Dictionary <int, ICurrencyAmount> ();

			public bool
			HasCurrency (int currencyId)
			{
				return _userCurrencyInventory.ContainsKey (currencyId);
			}

			public ICurrencyAmount
			GetUserCurrency (int currencyId)
			{
				if (!HasCurrency (currencyId)) {
					// A missing balance is reported as a new NullCurrencyAmount rather than null.
					return new NullCurrencyAmount ();
				}
				return _userCurrencyInventory [currencyId];
			}

			public ReadOnlyCollection<ICurrencyAmount>
			GetUserCurrencyList ()
			{
				// The values are copied into a new list, so the returned view does not follow
				// later additions to or removals from the inventory.
				var resultList = new List<ICurrencyAmount> (_userCurrencyInventory.Values);
				return resultList.AsReadOnly ();
			}

			public bool
			SpendCurrency (ICurrencyAmount spentAmount)
			{
				ICurrencyAmount userAmount = GetUserCurrency (spentAmount.CurrencyId);
				// The amount is checked again here, because the map can be reached without the
				// manager's checks.
				if (!userAmount.CanSpend (spentAmount)) {
					return false;
				}
				return userAmount.Spend (spentAmount);
			}

			public bool
			GainCurrency (ICurrencyAmount gainedAmount)
			{
				int currencyId = gainedAmount.CurrencyId;
				if (!HasCurrency (currencyId)) {
					// A currency the user does not hold yet starts at zero and is then gained
					// into.
					GameCurrencyAmountMessage amountMessage = new GameCurrencyAmountMessage (currencyId, 0L);
					_userCurrencyInventory [currencyId] = new GameCurrencyAmount (amountMessage);

					// Add the new zero entry to the model data
					if (Data != null) {
						// The new zero entry is also appended to Data.values, which is grown by
						// one slot, starting from an empty array if there was none.
						Data.values = Data.values ?? new GameCurrencyAmountMessage[0];
						Array.Resize (ref Data.values, Data.values.Length + 1);
						Data.values [Data.values.Length - 1] = amountMessage;
					}
				}
				ICurrencyAmount userAmount = _userCurrencyInventory [currencyId];
				return userAmount.Gain (gainedAmount);
			}

			protected override void
			HandleDataUpdated (UserGameCurrencyListMessage data)
			{
				/// We reset all currency data when the user data is updated.
				/// Since we get the currency count as part of the DataUpdated call,
				/// We shouldn't need to updates.
				_userCurrencyInventory.Clear ();

				// The inventory is cleared first, so null data leaves the user with no balances;
				// for a duplicate id the later entry wins.
				if (data == null || data.values == null) {
					return;
				}

				for (int i = 0; i < data.values.Length; i += 1) {
					var amount = new GameCurrencyAmount (data.values [i]);
					_userCurrencyInventory [amount.CurrencyId] = amount;
				}
			}

		}
		#endregion
	}
}
