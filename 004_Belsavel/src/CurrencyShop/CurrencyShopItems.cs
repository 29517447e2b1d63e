using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.Shop;

namespace Belsavel.CurrencyShop
{
	/// <summary>
	/// A package the currency shop offers: what it gives, what it costs and how it is bought.
	/// </summary>
	public interface ICurrencyShopItem
	{
		string Name { get; }
		int Price { get; }
		string PriceString { get; }
		string PriceImage { get; }
		string PriceCurrencyName { get; }
		int RewardAmount { get; }
		CurrencyType RewardType { get; }
		int ItemId { get; }
		int Discount { get; }
		string ProductId { get; }
		StoreProductType ProductType { get; }
		string Image { get; }
		StoreProductBannerType BannerType { get; }
		void Purchase(Action<string> successCallback, Action<string> errorCallback, Action cancelCallback);
	}

	/// <summary>
	/// Picks the shop packages worth offering.
	/// </summary>
	public interface ICurrencyShopItemsPredicate
	{
		bool Matches(ICurrencyShopItem item);
	}

	/// <summary>
	/// A package of coins from the game's package list, priced in gems.
	/// </summary>
	public abstract class CoinPackage
	{
		protected ICoinPackageMessage _coinPackageMessage;

		protected CoinPackage(ICoinPackageMessage coinPackageMessage)
		{
			_coinPackageMessage = coinPackageMessage;
		}

		public abstract int RewardAmount { get; }

		public int Price
		{
			get { return _coinPackageMessage.BaseCoinPackage.FavorCost; }
		}

		public string Name
		{
			get { return _coinPackageMessage.BaseCoinPackage.Name; }
		}
	}

	/// <summary>
	/// The coin packages of the game ("CoinPackages"), by package id.
	/// </summary>
	public class CoinPackageList<TMsg, TList> : GameContextModel<CoinPackageDictionaryMessage, TList> where TMsg : ICoinPackageMessage where TList : CoinPackageList<TMsg, TList>
	{
		public IEnumerable<TMsg> CoinPackages
		{
			get { return Data.data.OrderBy(package => package.Key).Select(package => (TMsg)package.Value); }
		}

		public IEnumerator<TMsg> GetEnumerator()
		{
			return CoinPackages.GetEnumerator();
		}
	}

	/// <summary>
	/// Finds the packages to offer a user who needs an amount of a currency; the start sets the
	/// game's factory.
	/// </summary>
	public class CurrencyPackageFactory
	{
		private static CurrencyPackageFactory _factory = new CurrencyPackageFactory();

		public static CurrencyPackageFactory GetFactory()
		{
			return _factory;
		}

		public static void SetFactory(CurrencyPackageFactory factory)
		{
			_factory = factory;
		}

		/// <summary>
		/// The coin packages that give at least the amount; none here.
		/// </summary>
		public virtual void GetCoinPackages(int amount, Action<List<ICurrencyShopItem>> callback)
		{
			callback(new List<ICurrencyShopItem>());
		}

		/// <summary>
		/// The gem packages that give at least the amount; none here.
		/// </summary>
		public virtual void GetFavorPackages(int amount, Action<List<ICurrencyShopItem>> callback, Action errorCallback = null)
		{
			callback(new List<ICurrencyShopItem>());
		}

		public virtual void GetUpsellPurchaseablesForPredicate(ICurrencyShopItem[] items, ICurrencyShopItemsPredicate filter, Action<List<ICurrencyShopItem>> callback)
		{
			callback(items.Where(filter.Matches).ToList());
		}

		/// <summary>
		/// Packages of the currency that give at least the amount needed.
		/// </summary>
		protected ICurrencyShopItemsPredicate CreateStandardUpsellPredicate(int amount, CurrencyType currencyType)
		{
			return new StandardUpsellPredicate(amount, currencyType);
		}

		private class StandardUpsellPredicate : ICurrencyShopItemsPredicate
		{
			private readonly int _amount;
			private readonly CurrencyType _currencyType;

			public StandardUpsellPredicate(int amount, CurrencyType currencyType)
			{
				_amount = amount;
				_currencyType = currencyType;
			}

			public bool Matches(ICurrencyShopItem item)
			{
				return item.RewardType == _currencyType && item.RewardAmount >= _amount;
			}
		}
	}
}
