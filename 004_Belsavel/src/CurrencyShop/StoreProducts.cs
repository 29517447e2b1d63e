using System;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.Shop;
using Belsavel.Stubs;

namespace Belsavel.CurrencyShop
{
	public enum StoreProductBannerType
	{
		None
	}

	/// <summary>
	/// A product the store sells for real money, at its price as the store shows it.
	/// </summary>
	public interface IStoreProduct
	{
		string ProductId { get; }
		string PriceString { get; }
	}

	/// <summary>
	/// A store product as the billing service lists it.
	/// </summary>
	public class StoreProduct : IStoreProduct
	{
		private readonly StoreProductMessage _message;

		public StoreProduct(StoreProductMessage message)
		{
			_message = message;
		}

		public string ProductId
		{
			get { return _message.productId; }
		}

		public string Name
		{
			get { return _message.name; }
		}

		public string PriceString
		{
			get { return _message.price; }
		}

		public StoreProductType ProductType
		{
			get { return (StoreProductType)_message.productType; }
		}

		public int RewardAmount
		{
			get { return _message.rewardAmount; }
		}

		public string Image
		{
			get { return _message.image; }
		}

		public bool IsFavorPackage
		{
			get { return ProductType == StoreProductType.FavorPackage; }
		}
	}

	/// <summary>
	/// A pack of gems bought with real money: the gems are granted only once the store answers
	/// that the purchase is paid.
	/// </summary>
	public class FavorPackage : ICurrencyShopItem
	{
		private readonly StoreProduct _product;

		public FavorPackage(StoreProduct product)
		{
			_product = product;
		}

		public string Name { get { return _product.Name; } }
		public int Price { get { return 0; } }
		public string PriceString { get { return _product.PriceString; } }
		public string PriceImage { get { return string.Empty; } }
		public string PriceCurrencyName { get { return string.Empty; } }
		public int RewardAmount { get { return _product.RewardAmount; } }
		public CurrencyType RewardType { get { return CurrencyType.Favor; } }
		public int ItemId { get { return 0; } }
		public int Discount { get { return 0; } }
		public string ProductId { get { return _product.ProductId; } }
		public StoreProductType ProductType { get { return _product.ProductType; } }
		public string Image { get { return _product.Image; } }
		public StoreProductBannerType BannerType { get { return StoreProductBannerType.None; } }

		public void Purchase(Action<string> successCallback, Action<string> errorCallback, Action cancelCallback)
		{
			StoreProductManager.Instance.PurchaseProduct(_product, () =>
			{
				CurrencyManager.Instance.AddCurrency(RewardAmount, CurrencyType.Favor);
				successCallback(ProductId);
			}, errorCallback, cancelCallback);
		}
	}

	/// <summary>
	/// The game's side of the store: it asks the billing service for the products on sale and
	/// to take payment for one.
	/// </summary>
	public class StoreProductManager : Singleton<StoreProductManager>
	{
		public const string kUnpaidError = "The purchase was not paid";

		/// <summary>
		/// Calls back with the products on sale, or the error callback (when given) if the store
		/// cannot list them.
		/// </summary>
		public void RequestStoreProductList(Action<IStoreProduct[]> callback, Action errorCallback)
		{
			StoreProductMessage[] products;
			try
			{
				products = BillingService.ListProducts();
			}
			catch (Exception e)
			{
				Debug.LogError("Store products unavailable: {0}", e.Message);
				if (errorCallback != null)
				{
					errorCallback();
				}
				return;
			}
			callback(Array.ConvertAll(products, product => (IStoreProduct)new StoreProduct(product)));
		}

		/// <summary>
		/// Asks the store to take payment: paid calls paidCallback, cancelled cancelCallback, and
		/// anything else errorCallback.
		/// </summary>
		public void PurchaseProduct(IStoreProduct product, Action paidCallback, Action<string> errorCallback, Action cancelCallback)
		{
			switch (BillingService.Purchase(product.ProductId))
			{
			case PurchaseResult.Paid:
				paidCallback();
				break;
			case PurchaseResult.Cancelled:
				cancelCallback();
				break;
			default:
				errorCallback(kUnpaidError);
				break;
			}
		}
	}
}
