using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.CurrencyShop;
using UnityEngine;

namespace Belsavel.BundlePacks
{
	/// <summary>
	/// What a bundle pack item shows: its cell's prefab, its icon (a model, or the sprite in its
	/// place), and its quantity and name.
	/// </summary>
	public interface IBundlePackItem
	{
		string PrefabName { get; }
		string ImagePrefabName { get; }
		string FallbackSprite { get; }
		string QuantityLabelText { get; }
		string NameLabelText { get; }
	}

	/// <summary>
	/// Told when an item of a pack is touched, with where its cell is.
	/// </summary>
	public interface IBundlePackItemTouchResponder
	{
		void OnBundlePackItemTouched(RectTransform itemTransform, IBundlePackItem item);
	}

	/// <summary>
	/// How the game shows and sells its bundle packs.
	/// </summary>
	public interface IBundlePackStrategy
	{
		bool ShouldShowTimer { get; }
		string Title { get; }
		int TimeLeft { get; }
		string LabelInPlaceOfTimer { get; }
		int DisplayedDiscount { get; }
		List<IBundlePackItem> Items { get; }
		IStoreProduct Product { get; }
		IStoreProduct BaseProduct { get; }
		IBundlePackItemTouchResponder BundlePackItemTouchResponder { get; }
		void RequestProducts(Action<IStoreProduct, IStoreProduct> callback, Action errorCallback);
		string FormatTimeLeftString(int remainingSeconds);
	}

	/// <summary>
	/// The pack the user was shown, as BundlePacksInfo holds it: its items (the featured ones shown
	/// large), and the store products that buy it and whose price it is shown against, known once
	/// requested. No item reacts to a touch.
	/// </summary>
	public class BundlePackStrategy : IBundlePackStrategy
	{
		private static BundlePacksInfo Info
		{
			get { return GameContextModel<BundlePacksInfoMessage, BundlePacksInfo>.Instance; }
		}

		public bool ShouldShowTimer
		{
			get { return Info.ShouldShowTimer(); }
		}

		public string Title
		{
			get { return Info.Title; }
		}

		public int TimeLeft
		{
			get { return (int)Info.TimeLeft; }
		}

		public string LabelInPlaceOfTimer
		{
			get { return Info.LabelInPlaceOfTimer; }
		}

		public int DisplayedDiscount
		{
			get { return Info.DisplayedDiscount; }
		}

		public List<IBundlePackItem> Items
		{
			get { return Info.Content.Select(content => (IBundlePackItem)new BundlePackItem(content, Info.FeaturedItemIds.Contains(content.itemId))).ToList(); }
		}

		public IStoreProduct Product { get; private set; }

		public IStoreProduct BaseProduct { get; private set; }

		public IBundlePackItemTouchResponder BundlePackItemTouchResponder
		{
			get { return null; }
		}

		/// <summary>
		/// Asks the store for the pack's product and the one it is shown against; without the
		/// pack's product on sale the error callback runs.
		/// </summary>
		public void RequestProducts(Action<IStoreProduct, IStoreProduct> callback, Action errorCallback)
		{
			StoreProductManager.Instance.RequestStoreProductList(products =>
			{
				Product = products.FirstOrDefault(product => product.ProductId == Info.ProductId);
				BaseProduct = products.FirstOrDefault(product => product.ProductId == Info.OldProductId);
				if (Product == null)
				{
					errorCallback();
					return;
				}
				callback(Product, BaseProduct);
			}, errorCallback);
		}

		public string FormatTimeLeftString(int remainingSeconds)
		{
			return TimeUtils.FormatInHMS(remainingSeconds);
		}
	}
}
