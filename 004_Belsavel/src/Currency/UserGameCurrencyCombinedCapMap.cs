/*
 * Cap map that reports, for each currency, the sum of a base map loaded from user data and an
 * optional calculated map, while additions go to the base map only. InitGameContextModel must run
 * before any other call, because it creates the base map; until SetCalculatedCapMap supplies a
 * map, NullUserGameCurrencyCapMap.Instance stands in for the calculated part.
 */
using System;
using Belsavel.Core;
using Belsavel.Core.GameContext;

namespace Belsavel.Currency
{
	public class
	UserGameCurrencyCombinedCapMap : IGameContextModel, IUserGameCurrencyCapMap
	{
		UserGameCurrencyCapMap _baseCapMap;
		IUserGameCurrencyCapMap _calculatedCapMap;

		#region IUserGameCurrencyCapMap Methods
		public long
		GetCurrencyCapAmount (int currencyId)
		{
			var baseCapMap = GetBaseCapMap ();
			var calculatedCapMap = GetCalculatedCapMap ();
			// Example: a base cap of 100 plus a calculated cap of 50 gives 150. A currency missing
			// from both maps reports 0, which the gain hooks treat as no cap.
			return baseCapMap.GetCurrencyCapAmount (currencyId) + calculatedCapMap.GetCurrencyCapAmount (currencyId);
		}

		public bool
		AddToCurrencyCapAmount (ICurrencyReward addReward)
		{
			var baseCapMap = GetBaseCapMap ();
			// Only the base map takes additions, so the calculated part is never changed from
			// here.
			return baseCapMap.AddToCurrencyCapAmount (addReward);
		}

		public void
		SetCalculatedCapMap (IUserGameCurrencyCapMap calculatedCapMap)
		{
			_calculatedCapMap = calculatedCapMap;
		}
		#endregion

		#region IGameContextModel methods
		public void
		InitGameContextModel (IGameContextController gcController)
		{
			_baseCapMap = new UserGameCurrencyCapMap ();
			_baseCapMap.PropertyName = UserGameCurrencyCapMap.kUserCurrencyCapListPropertyName;
			_baseCapMap.Optional = true;
			_baseCapMap.InitGameContextModel (gcController);
			_baseCapMap.CacheType = CacheDataType.User;
		}
		#endregion

		#region Lazy getters
		private IUserGameCurrencyCapMap
		GetBaseCapMap ()
		{
			return _baseCapMap;
		}

		private IUserGameCurrencyCapMap
		GetCalculatedCapMap ()
		{
			if (_calculatedCapMap == null) {
				return NullUserGameCurrencyCapMap.Instance;
			}
			return _calculatedCapMap;
		}
		#endregion
	}
}
