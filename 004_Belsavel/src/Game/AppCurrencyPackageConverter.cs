using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.Items;

namespace Belsavel.Game
{
	/// <summary>
	/// Picks coin packs to cover a cash amount at the lowest favor cost.
	/// </summary>
	public class AppCurrencyPackageConverter : ICurrencyPackageConverter
	{
		private class CachedCoinPackageInfo
		{
			public int rewardAmount;
			public int favorCost;
			public int packageId;
		}
		
		public AppCurrencyPackageConverter()
		{
		}
		
		/// <summary>
		/// Calculates the favors cost for a currency thats needed, rounding up to the lowest package.
		/// </summary>
		/// <param name="quantityNeeded">Amount of the specified currencyType that is needed</param>
		/// <param name="currencyType">Currency type that is needed</param>
		/// <returns>The total amount of favors that are needed to buy the currency amount needed.</returns>
		public int FavorCostForCurrency(int quantityNeeded, CurrencyType currencyType)
		{
			switch(currencyType)
			{
				case CurrencyType.Cash:
					return FavorCostForCash(quantityNeeded);
			}
			throw new NotImplementedException();
		}

		/// <summary>
		/// Calculates the amount of the currency type that will result from buying enough coin packages to buy the amount.
		/// </summary>
		/// <param name="quantityNeeded">Amount of the specified currencyType that is needed</param>
		public int RewardAmountForCurrency(int quantityNeeded, CurrencyType currencyType)
		{
			switch(currencyType)
			{
				case CurrencyType.Cash:
					return RewardAmountForCash(quantityNeeded);
			}
			throw new NotImplementedException();
		}

		/// <summary>
		/// Gets the packages need to purchase to get a total amount of currency
		/// </summary>
		/// <returns>The list for currency.</returns>
		/// <param name="quantityNeeded">Amount of the specified currencyType that is needed</param> 
		/// <param name="currencyType">Currency type that is needed</param>
		public IEnumerable<IItem> PurchaseListForCurrency(int quantityNeeded, CurrencyType currencyType)
		{
			switch(currencyType)
			{
				case CurrencyType.Cash:
					return PurchaseListForCash(quantityNeeded);
			}
			throw new NotImplementedException();
		}

		/// <summary>
		/// Greedy search from the largest pack down. At each size it prices topping up the
		/// remainder with only that pack, then keeps one pack fewer and moves on. For example,
		/// needing 250 with packs of 100 for 8 and 10 for 1: three 100s cost 24; two 100s plus five
		/// 10s cost 21. Returns null if the list is not generated.
		/// </summary>
		IEnumerable<IItem> BestPackageCombinationForCash(int quantityNeeded, out int lowestCost, out int totalAmount, bool generateList = false)
		{
			totalAmount = 0;
			lowestCost = 0;
			if (quantityNeeded <= 0)
			{
				return Enumerable.Empty<IItem>();
			}
			
			//build a parallel list of existing packages, dropping any that have no amounts.
			var rewardList = new List<CachedCoinPackageInfo>();
			foreach (AppCoinPackageMessage coinPackage in GameContextModel<CurrencyShop.CoinPackageDictionaryMessage, AppCoinPackageList>.Instance.CoinPackages)
			{
				var coinPackageFacade = new AppCoinPackage(coinPackage);
				if (coinPackageFacade.RewardAmount > 0)
				{
					rewardList.Add(new CachedCoinPackageInfo
					{
						rewardAmount = coinPackageFacade.RewardAmount,
						favorCost = coinPackage.BaseCoinPackage.FavorCost,
						packageId = coinPackage.BaseCoinPackage.ItemId
					});
				}
			}

			var sortedList = rewardList.OrderByDescending(p => p.rewardAmount).ToList();
			if (sortedList.Count < 1)
			{
				return Enumerable.Empty<IItem>();
			}

			lowestCost = int.MaxValue;
			
			int trackingRewardAmount = 0;
			int trackingFavorCost = 0;

			List<IItem> basePackageList = null;
			List<IItem> baseResultList = null;
			if (generateList)
			{
				baseResultList = new List<IItem>();
			}
			
			foreach (CachedCoinPackageInfo coinPackage in sortedList)
			{				
				// Ceiling division of the remaining amount; for example, 250 remaining with a pack
				// of 100 gives 3.
				int numCurrentPackages = ((quantityNeeded - trackingRewardAmount - 1) / coinPackage.rewardAmount) + 1;
				var roundedFavorCost = numCurrentPackages * coinPackage.favorCost;
				var roundedTotalCost = roundedFavorCost + trackingFavorCost;
				if (roundedTotalCost < lowestCost)
				{
					lowestCost = roundedTotalCost;
					totalAmount = trackingRewardAmount + (numCurrentPackages * coinPackage.rewardAmount);
					if (generateList)
					{
						basePackageList = new List<IItem>(baseResultList);
						basePackageList.Add(new Item(coinPackage.packageId, numCurrentPackages));
					}
				}
				
				// One pack fewer is carried into the next, smaller pack size.
				var numBasePackages = numCurrentPackages - 1;				
				trackingRewardAmount = trackingRewardAmount +  numBasePackages * coinPackage.rewardAmount;
				trackingFavorCost = trackingFavorCost + numBasePackages * coinPackage.favorCost;
				if (generateList && numBasePackages > 0)
				{
					baseResultList.Add(new Item(coinPackage.packageId, numBasePackages));
				}
			}
			return basePackageList;
		}

		int FavorCostForCash(int quantityNeeded)
		{
			int cost, amount;
			BestPackageCombinationForCash(quantityNeeded, out cost, out amount, false);
			return cost;
		}

		int RewardAmountForCash(int quantityNeeded)
		{
			int cost, amount;
			BestPackageCombinationForCash(quantityNeeded, out cost, out amount, false);
			return amount;
		}

		public IEnumerable<IItem> PurchaseListForCash(int quantityNeeded)
		{
			int cost, amount;
			return BestPackageCombinationForCash(quantityNeeded, out cost, out amount, true);
		}
	}
}
