/*
 * A lazily created singleton that coordinates bundle packs. It forwards display and store-product
 * queries to a strategy object and reads the user's pack state from the BundlePacksInfo model.
 * Initialize sets the strategy and subscribes to game-context and user-info events. When the
 * BundlePacksInfo key or the user's level changes, it checks readiness, records the next eligible
 * pack as seen, saves the offline cache and raises OnBundlePacksUpdated. Each Initialize call adds
 * another pair of subscriptions.
 */
using System;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.AppConstants;
using Belsavel.Core.ChangeEvents;
using Belsavel.CurrencyShop;
using Belsavel.BundlePacks.UI;

namespace Belsavel.BundlePacks
{
	public class BundlePacksManager
	{
		public delegate void BundlePacksUpdated ();
		/// <summary>
		/// The event starts as an empty delegate, so it can be raised with no subscribers.
		/// </summary>
		public static event BundlePacksUpdated OnBundlePacksUpdated = delegate { };

		private static BundlePacksManager _instance;
		private IBundlePackStrategy _strategy;

		public static BundlePacksManager Instance
		{
			get
			{
				if( _instance == null )
				{
					_instance = new BundlePacksManager();
				}
				return _instance;
			}
		}

		private IBundlePackStrategy Strategy
		{
			// A null strategy, including the default one passed to Initialize, is replaced by a
			// BundlePackStrategy on the next read.
			get
			{
				if( _strategy == null )
				{
					_strategy = new BundlePackStrategy();
				}
				return _strategy;
			}
			set
			{
				_strategy = value;
			}
		}

		public bool ShouldShowTimer 
		{
			get
			{
				return Strategy.ShouldShowTimer;
			}
		}

		public string Title 
		{
			get
			{
				return Strategy.Title;
			}
		}	

		public int TimeLeft 
		{
			get
			{
				return Strategy.TimeLeft;
			}
		}	

		public string LabelInPlaceOfTimer 
		{
			get
			{	
				return Strategy.LabelInPlaceOfTimer;
			}
		}
		
		public int DisplayedDiscount
		{
			get
			{
				return Strategy.DisplayedDiscount;
			}
		}

		public List<IBundlePackItem> Items
		{
			get
			{
				return Strategy.Items;
			}
		}

		public IStoreProduct Product
		{
			get
			{
				return Strategy.Product;
			}
		}

		public IStoreProduct BaseProduct
		{
			get
			{
				return Strategy.BaseProduct;
			}
		}

		public IBundlePackItemTouchResponder BundlePackItemTouchResponder 
		{
			get
			{
				return Strategy.BundlePackItemTouchResponder;
			} 
		}

		public void RequestProducts(Action<IStoreProduct, IStoreProduct> callback, Action errorCallback)
		{
			Strategy.RequestProducts( callback, errorCallback );
		}

		public string FormatTimeLeftString( int remainingSeconds )
		{
			return Strategy.FormatTimeLeftString( remainingSeconds );
		}

		public void Initialize(IBundlePackStrategy strategy = null)
		{
			Strategy = strategy;
			Belsavel.Core.GameContext.GameContextController.OnGameContextUpdated += HandleOnGameContextUpdated;
			UserInfo.OnUserInfoChanged += HandleOnUserInfoChanged;
		}
	
		public bool ShouldShowBundlePack()
		{
			// The && chain short-circuits, so the pack must resolve before TimeLeft and the
			// purchase flag are checked. All four checks must pass.
			return GameContextModel<BundlePacksInfoMessage, BundlePacksInfo>.Instance.HasData()
					&& GameContextModel<BundlePacksInfoMessage, BundlePacksInfo>.Instance.HasUserBundlePack()
					&& GameContextModel<BundlePacksInfoMessage, BundlePacksInfo>.Instance.TimeLeft > 0
					&& !GameContextModel<BundlePacksInfoMessage, BundlePacksInfo>.Instance.IsUserBundlePackPurchased();
		}
		
		public void MarkUserBundlePackAsPurchased()
		{
			if(GameContextModel<BundlePacksInfoMessage, BundlePacksInfo>.Instance.HasData())
			{
				GameContextModel<BundlePacksInfoMessage, BundlePacksInfo>.Instance.MarkUserBundlePackAsPurchased();
				// The model changes first, then it is saved to the offline cache, and only then
				// are listeners told.
				Belsavel.Core.GameContext.GameContextController.SaveUserToOfflineCache();
				BundlePacksManager.OnBundlePacksUpdated();
			}
		}

		public string ProductId
		{
			get
			{
				return GameContextModel<BundlePacksInfoMessage, BundlePacksInfo>.Instance.ProductId;
			}
		}

		public string OldProductId
		{
			get
			{
				return GameContextModel<BundlePacksInfoMessage, BundlePacksInfo>.Instance.OldProductId;
			}
		}
	
		private void AssignNewBundlePackToUserIfNeeded()
		{
			// A pack is assigned only when there is none, or when the current one's end time plus
			// its cooldown has passed.
			if(GameContextModel<BundlePacksInfoMessage, BundlePacksInfo>.Instance.HasData()
			   && GameContextModel<BundlePacksInfoMessage, BundlePacksInfo>.Instance.IsUserReadyForNextBundle())
			{
				int nextBundlePackId = GameContextModel<BundlePacksInfoMessage, BundlePacksInfo>.Instance.GetNextBundlePackId();
				// Zero means no catalogue pack is eligible, and the current state is kept.
				if(nextBundlePackId != 0)
				{
					MarkBundlePackAsSeen(nextBundlePackId);
				}
			}
		}
		
		private void MarkBundlePackAsSeen(int bundlePackId)
		{
			if( GameContextModel<BundlePacksInfoMessage, BundlePacksInfo>.Instance.HasData() )
			{
				long nowTimeStamp = TimeUtils.Now;
				GameContextModel<BundlePacksInfoMessage, BundlePacksInfo>.Instance.SetUserBundlePack(bundlePackId, nowTimeStamp);

				// The change event carries the same timestamp used to compute the pack's end time.
				ShownPackChangeEventMessage changeEventProto = new ShownPackChangeEventMessage();
				changeEventProto.packId = bundlePackId;
				changeEventProto.seenTime = nowTimeStamp;
				Singleton<ChangeEventController>.Instance.AddChangeEvent(changeEventProto);
				Belsavel.Core.GameContext.GameContextController.SaveUserToOfflineCache();

				BundlePacksManager.OnBundlePacksUpdated();
			}
		}
		
		private void HandleOnGameContextUpdated(Dictionary<string, object> updatedKeys)
		{
			if( updatedKeys.ContainsKey("BundlePacksInfo") )
			{
				AssignNewBundlePackToUserIfNeeded();
				// Listeners are notified even when no pack was assigned. When one was, they hear
				// it twice, once from MarkBundlePackAsSeen.
				BundlePacksManager.OnBundlePacksUpdated();
			}
		}

		private void HandleOnUserInfoChanged(Belsavel.Core.UserInfo.UserInfoKeyType keyType)
		{
			// Only level changes are handled, since level is the user field that bounds
			// eligibility.
			if( keyType == UserInfo.UserInfoKeyType.Level )
			{
				AssignNewBundlePackToUserIfNeeded();
				BundlePacksManager.OnBundlePacksUpdated();
			}
		}
	}
}
