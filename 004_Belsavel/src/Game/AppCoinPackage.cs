/*
 * Builds the shop's coin and favor offers. Each configured coin package message becomes an
 * AppCoinPackage, whose reward scales with a level-based schedule, and is then wrapped in an
 * AppCoinUpsellPackage priced in favor. Favor offers are built asynchronously from the store
 * product list, keeping only favor products. Both lists pass through
 * GetUpsellPurchaseablesForPredicate, which falls back to the single highest-reward package when
 * the base filter returns nothing.
 */
using System;
using System.Collections.Generic;
using Belsavel.CurrencyShop;
using Belsavel.Core;
using UnityEngine;
using Belsavel.Currency;

namespace Belsavel.Game {
    public class AppCoinPackage : CoinPackage 
	{
		public AppCoinPackage(ICoinPackageMessage coinPackageMessage) : base(coinPackageMessage) {}

		public override int RewardAmount 
		{
			get 
			{
				// The reward is price times the level basis times the message multiplier, and the
				// int cast drops any fraction: price 5, basis 20 and multiplier 1.5 give 150. A
				// basis of 0 makes the reward 0.
				return (int)(Price * GetCoinRedemptionBasis() * AppMessage.Multiplier);
			}
		}

		/// <summary>
		/// Each schedule key acts as a minimum user level, and the result is the largest value
		/// among the reached entries, or 0 if none are reached. With {1:10, 5:20, 10:15}, level 7
		/// gives 20, and level 12 also gives 20, because the largest value wins rather than the
		/// highest threshold.
		/// </summary>
		private int GetCoinRedemptionBasis()
		{
			var basis = 0;
			var schedule = CoinRedemptionSchedule.Instance.Schedule;

			foreach(var kvp in schedule)
			{
				if(UserInfo.Instance.Level >= kvp.Key)
				{
					basis = Mathf.Max(basis, kvp.Value);
				}
			}

			return basis;
		}

		private AppCoinPackageMessage AppMessage
		{
			get 
			{
				// A package built from any other ICoinPackageMessage type throws
				// InvalidCastException here when RewardAmount is read.
				return (AppCoinPackageMessage)_coinPackageMessage;
			}
		}
	}

	public class AppCoinPackageList : CoinPackageList<AppCoinPackageMessage, AppCoinPackageList>, System.Collections.IEnumerable
	{
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class AppCurrencyPackageFactory : CurrencyPackageFactory 
	{
		public override void GetCoinPackages(int amount, Action<System.Collections.Generic.List<ICurrencyShopItem>> callback)
		{
			List<ICurrencyShopItem> coinPackageList = MakeCoinPackageList();
			GetUpsellPurchaseablesForPredicate(coinPackageList.ToArray(), CreateStandardUpsellPredicate(amount, CurrencyType.Coin), callback);
		}

		public override void GetFavorPackages(int amount, Action<System.Collections.Generic.List<ICurrencyShopItem>> callback, Action errorCallback = null)
        {
			// The favor list is built and filtered only after the product list arrives, and
			// errorCallback is handed straight to the store request.
			Belsavel.CurrencyShop.StoreProductManager.Instance.RequestStoreProductList(productList =>
                                                                                    {
				                                                                        var favorPackageList = MakeFavorPackageList(productList);
				                                                                        GetUpsellPurchaseablesForPredicate(favorPackageList.ToArray(), CreateStandardUpsellPredicate(amount, CurrencyType.Favor), callback);
                                                                                    }, errorCallback);
		}


		public override void GetUpsellPurchaseablesForPredicate(ICurrencyShopItem[] items, ICurrencyShopItemsPredicate filter, Action<List<ICurrencyShopItem>> callback)
		{
			Action<List<ICurrencyShopItem>> _callback = delegate (List<ICurrencyShopItem> inItems) {

				if(inItems.Count <= 0)
				{
					// Fall back to the package with the largest reward
					int maxRewardAmount = 0;
					ICurrencyShopItem maxRewardItem = null;
					for (int i = 0; i < items.Length; ++i)
					{
						// Only a strictly larger reward replaces the pick, so ties keep the
						// earliest item. An item with a reward of 0 or less is never picked, and
						// in that case the list gets a single null entry.
						if (items[i].RewardAmount > maxRewardAmount)
						{
							maxRewardAmount = items[i].RewardAmount;
							maxRewardItem = items[i];
						}
					}

					inItems = new List<ICurrencyShopItem>();
					inItems.Add(maxRewardItem);
				}

				callback(inItems);
			};

			base.GetUpsellPurchaseablesForPredicate(items, filter, _callback);
		}
		private List<ICurrencyShopItem> MakeFavorPackageList(IStoreProduct[] storeProductList)
        {
			var favorPackageList = new List<ICurrencyShopItem>();
			
            foreach(var productRaw in storeProductList)
            {
                var product = (StoreProduct) productRaw;
                if(product.IsFavorPackage == false)
                    continue;
                
                var favorPackage = new FavorPackage(product);
				favorPackageList.Add(favorPackage);
			}

			return favorPackageList;
		}

		private List<ICurrencyShopItem> MakeCoinPackageList()
		{
				var coinPackageList = new List<ICurrencyShopItem>();

				foreach (AppCoinPackageMessage msg in AppCoinPackageList.Instance.CoinPackages)
				{
					var coinPackage = new AppCoinPackage(msg);

					// The AppCoinPackage only supplies the reward amount and name, and the list
					// holds the favor-priced upsell wrapper.
					var coinUpsellPackage = new AppCoinUpsellPackage(coinPackage);
					coinPackageList.Add(coinUpsellPackage);
				}

			return coinPackageList;
		}
	}
}
