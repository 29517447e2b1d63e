/*
 * Sells a coin amount for favor currency. The constructor reads a coin package's reward once and
 * asks CurrencyManager for the matching items, the coin reward and the favor price, so these
 * values stay fixed after construction. Purchase checks affordability, spends favor, credits
 * coins, logs the coin flow and posts a change event listing the items.
 */
using System;
using System.Collections.Generic;
using Belsavel.CurrencyShop;
using Belsavel.Items;
using Belsavel.Shop;
using Belsavel.Core;
using Belsavel.Currency;

namespace Belsavel.Game
{
    public class AppCoinUpsellPackage : ICurrencyShopItem
    {
		private const string kFailedPurchaseCantAffordString = "Can't afford purchase of coin package";
		private const string kFailedPurchaseLogString = "Can't afford purchase of coin package {0} {1}";
		private const string kSuccessCallbackString = "Succesfully bought coin packages";
		private const string kPriceImage = "icon_gem.png";
		
		private IEnumerable<IItem> _packages;
		
		public AppCoinUpsellPackage(CoinPackage coinPackage)
		{
			int amount = coinPackage.RewardAmount;
			this._packages = CurrencyManager.Instance.PurchaseListForCurrency(amount, CurrencyType.Coin);

			this.RewardAmount = CurrencyManager.Instance.RewardAmountForCurrency(amount, CurrencyType.Coin);
			this.Price = CurrencyManager.Instance.FavorCostForCurrency(amount, CurrencyType.Coin);
			
			this.Name = coinPackage.Name;
		}

		public bool CanPurchase()
		{
			// Affordability is judged only on the favor balance against Price.
			if (!CurrencyManager.Instance.CheckIfUserCanAfford(this.Price, CurrencyType.Favor))
			{
				return false;
			}
			return true;
		}
		
		public void Purchase(Action<string> successCallback, Action<string> errorCallback, Action cancelCallback)
		{            
            if (this.CanPurchase() == false)
            {
              	errorCallback(AppCoinUpsellPackage.kFailedPurchaseCantAffordString);
                return;
            }
			
			// SpendCurrency reports its own failure, so a spend that fails after CanPurchase
			// passed still ends in errorCallback and adds no coins.
			if (CurrencyManager.Instance.SpendCurrency (this.Price, CurrencyType.Favor))
			{
				CurrencyManager.Instance.AddCurrency (this.RewardAmount, CurrencyType.Coin);
				
				var buyAllItemsChangeEvent = new Core.ChangeEvents.BuyAllItemsChangeEventMessage (AppBuyAllItemsChangeEventSource.COIN_UPSELL);
				// itemIds and quantities are parallel lists: each purchased item adds its id and
				// its quantity at the same index.
				buyAllItemsChangeEvent.itemIds = new List<int>();
				buyAllItemsChangeEvent.quantities = new List<int>();
				
				var amount = RewardAmount;
				CoinFlowTrackUtils.LogCoinflow(true, CoinFlowTrackUtils.kActionGemPurchaseUpsell, null, null, "", 0, amount);
				
				foreach (var item in _packages)
				{
					buyAllItemsChangeEvent.itemIds.Add(item.ItemId);
					buyAllItemsChangeEvent.quantities.Add(item.Quantity);
				}
				
				// The event is posted only after the coins are added and both lists are filled,
				// and before successCallback runs.
				Core.ChangeEvents.ChangeEventController.Instance.AddChangeEvent(buyAllItemsChangeEvent);
				
				successCallback(kSuccessCallbackString);
			}
			else
			{
				errorCallback(kFailedPurchaseCantAffordString);
			}
		}

        public string Name {get; private set; }
 		public int Price {get; private set; }
		public string PriceString { get { return this.Price.ToString(); } }
        public string PriceImage { get { return AppCoinUpsellPackage.kPriceImage; } }
        public string PriceCurrencyName { get { return AppStrings.Instance.StringForKey("FAVOR:CURRENCY"); } }
        public int RewardAmount { get; private set; }
		public CurrencyType RewardType { get { return CurrencyType.Coin; } }
        /// <summary>
        /// The remaining members return fixed values: no item id, no discount, no product id, no
        /// image and no banner.
        /// </summary>
        public int ItemId { get { return 0; } }
        public int Discount { get {return 0;} }
        public string ProductId { get { return string.Empty; } }
        public StoreProductType ProductType { get { return StoreProductType.CoinPackage; } }
        public string Image { get { return string.Empty; } }
        public StoreProductBannerType BannerType { get { return StoreProductBannerType.None; } }
    }
}
