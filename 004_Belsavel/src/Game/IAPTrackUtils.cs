/*
 * Builds IAP tracking events for the currency shop and the gem upsell and sends them through the
 * logger's IAP track data. Both wrappers take the item id and product id from an optional shop
 * item, using 0 and an empty string when it is null, then call LogIAP. LogIAP does nothing when
 * the logger returns no track data. AppUpsellManager sets TargetItemId and NotEnoughGemsViewDetail
 * before opening the gem view; they are sent only when trackViewDetail is true, then reset.
 */
using System.Collections.Generic;

using System;

namespace Belsavel.Game
{
    public static class IAPTrackUtils
    {
		public const string kChannelCurrencyShop = "CurrencyShopIAP";
		public const string kChannelGemUpsellIAP = "GemUpsellIAP";
		public const string kViewCurrencyShopView = "CurrencyShopView";
		public const string kViewGemUpsellIAP = "GemUpsellView";

		public const string kActionViewed = "Viewed";
		public const string kActionDismissed = "Dismissed";
		public const string kActionDismissedByCoinShop = "DismissedByTapCoinShop";
		public const string kActionBuyClicked = "BuyClicked";
        public const string kActionResponseReceived = "ResponseReceived";

		public const string kStatusSuccess = "Success";
		public const string kStatusFailed = "Failed";
		public const string kStatusCanceled = "Canceled";
		
		public const string kViewDetailCooldownBuy = "TimedOrderSetCooldownBuy";
		public const string kViewDetailGemItems = "GemItems";

		/// <summary>
		/// Static and shared across calls. A value set for one upsell stays until a gem upsell log
		/// with trackViewDetail uses it.
		/// </summary>
		public static int TargetItemId = 0;
		public static string NotEnoughGemsViewDetail = string.Empty;

		public static void LogGemUpsellIAP(
			string action,
			string status = kStatusSuccess,
			bool isFunnelStart = false,
			List<string> surfacedPackages = null,
			Belsavel.CurrencyShop.ICurrencyShopItem currencyShopItem = null,
			int currencyCost = 0,
			string errorInfo = "",
			bool trackViewDetail = false)			
		{
			LogIAP(kChannelGemUpsellIAP, kViewGemUpsellIAP, action, status, isFunnelStart, surfacedPackages,
			       currencyShopItem != null ? currencyShopItem.ItemId : 0,
			       currencyShopItem != null ? currencyShopItem.ProductId : string.Empty,
			       currencyCost, 
			       errorInfo,
				   trackViewDetail ? TargetItemId : 0,
				   trackViewDetail ? NotEnoughGemsViewDetail : string.Empty
			       );

			// Reset after sending so the same target item and view detail aren't attached to a
			// later, unrelated event.
			if(trackViewDetail)
			{
				TargetItemId = 0;
				NotEnoughGemsViewDetail = string.Empty;
			}
		}

		public static void LogCurrencyShopIAP(
			string action,
			string status = kStatusSuccess,
			bool isFunnelStart = false,
			List<string> surfacedPackages = null,
			Belsavel.CurrencyShop.ICurrencyShopItem currencyShopItem  = null)			
		{
			// Currency shop events always send currency cost 0, no error info, target item 0 and
			// an empty view detail.
			LogIAP(kChannelCurrencyShop, kViewCurrencyShopView, action, status, isFunnelStart, surfacedPackages,
			       currencyShopItem != null ? currencyShopItem.ItemId : 0, currencyShopItem != null ? currencyShopItem.ProductId : string.Empty, 0, string.Empty);
		}

		public static void LogIAP(
			string channel = "",
			string viewName = "",
			string action = "",
			string status = "",
			bool isFunnelStart = false,
			List<string> packagesSurfaced = null,
			int itemId = 0,
			string productId = "",
			int currencyCost = 0,
			string errorInfo = "",
			int targetItemId = 0,
			string viewDetail = "")
		{
			var logger = Singleton<Belsavel.JalneLio.S8Logger>.Instance;
			// Returns early below if no track data is available. The productId argument is stored
			// as PackageName.
			var trackData = logger.GetTrackDataWithCategory<Belsavel.JalneLio.JalneLioIAPTrackData>(Belsavel.JalneLio.JalneLioIAPTracker.CAT_IAP);
			if(trackData == null)
			{
				return;
			}
			trackData.Channel = channel;
			trackData.ViewName = viewName;
			trackData.Action = action;
			trackData.Status = status;
			trackData.IsFunnelStart = isFunnelStart;
			trackData.PackagesSurfaced = packagesSurfaced;
			trackData.ItemId = itemId;
			trackData.PackageName = productId;
			trackData.CurrencyCost = currencyCost;
			trackData.ErrorInfo = errorInfo;
			trackData.TargetItemId = targetItemId;
			trackData.ViewDetail = viewDetail;
			trackData.Send();
		}
    }
}
