/*
 * Holds the bundle pack catalogue and the user's current pack from game-context data. It decides
 * which pack the user may get next and exposes the current pack's display fields. The user's pack
 * is stored as a bundle id, an end time and a flag word, and the catalogue entry is looked up by
 * that id. The display properties read ActiveBundlePackMessage without a null check, so they need
 * a resolved pack. GetNextBundlePackId returns the first eligible pack in dictionary order, or 0
 * when none qualifies.
 */
using Belsavel.Core.GameContext;
using Belsavel.Core;
using System.Collections.Generic;


namespace Belsavel.BundlePacks
{
	public class BundlePacksInfo : GameContextModel<BundlePacksInfoMessage, BundlePacksInfo>
	{
		private const int USER_BUNDLE_PACK_FLAGS_NONE 	= 0;
		/// <summary>
		/// User flag bits are tested with IsUserBundleFlagSet. PURCHASED is set on purchase and
		/// cleared when a new pack is assigned.
		/// </summary>
		private const int USER_BUNDLE_PACK_FLAGS_PURCHASED = 1 << 0;


		private const int BUNDLE_PACK_FLAGS_NONE = 0;
		private const int BUNDLE_PACK_FLAGS_ONLY_BUY_ONCE = 1 << 0;
		private const int BUNDLE_PACK_FLAGS_LOW_PRIORITY = 1 << 1;
		/// <summary>
		/// A pack with CHAIN set is offered only after particular earlier packs; see
		/// IsBundlePackBlockedByChain.
		/// </summary>
		private const int BUNDLE_PACK_FLAGS_CHAIN = 1 << 2;

		private BundlePackMessage _activeBundlePackMessage;
		
		private BundlePackMessage ActiveBundlePackMessage
		{
			get 
			{
				// The cache is refilled from the current data on every read while a user pack
				// exists, so a new catalogue or user pack replaces it.
				if( HasUserBundlePack() )
				{
					_activeBundlePackMessage = Data.bundlePacks.data.GetValueOrDefault(Data.userBundlePack.bundleId);
				}
				
				return _activeBundlePackMessage;
			}
			
			set
			{
				_activeBundlePackMessage = value;
			}
		}
		
		public bool HasUserBundlePack()
		{
			// Returns false with no data, with no user pack, or when the user's pack id is no
			// longer in the catalogue.
			if( !HasData() || Data.userBundlePack == null )
			{
				return false;
			}
			
			BundlePackMessage bundlePack = Data.bundlePacks.data.GetValueOrDefault(Data.userBundlePack.bundleId);
			if( bundlePack == null )
			{
				return false;
			}
			
			return true;
		}
		
		
		// If we have no current BundlePackMessage or we have gotten past the cooldown period, then
		// we are truly ready for a new Bundle.
		public bool IsUserReadyForNextBundle()
		{
			if(!HasUserBundlePack())
			{
				return true;
			}
			
			long cooldownForBundleId = GetCooldownForBundleId(Data.userBundlePack.bundleId);
			// For example, endTime 1000 and cooldown 300 mean the user is ready once Now passes
			// 1300.
			return Data.userBundlePack.endTime + cooldownForBundleId < TimeUtils.Now;
		}
		
		public int GetNextBundlePackId()
		{
			if(!HasData() || Data.bundlePacks == null)
			{
				return 0;
			}
			
			// The first pack passing every check wins, so the result follows the dictionary's
			// enumeration order.
			foreach( BundlePackMessage bundlePackMessage in Data.bundlePacks.data.Values )
			{
				if(DoesUserMeetRequirementsForBundlePack(bundlePackMessage))
				{
					return bundlePackMessage.bundleId;
				}
			}
			
			return 0;
		}

		public bool IsUserBundlePackPurchased()
		{
			return IsUserBundleFlagSet(USER_BUNDLE_PACK_FLAGS_PURCHASED);
		}

		public bool IsUserBundlePackOnlySeen( int bundlePackId )
		{
			// Reads Data.userBundlePack without a null check, so callers must make sure it exists.
			return Data.userBundlePack.bundleId == bundlePackId && !IsUserBundleFlagSet(USER_BUNDLE_PACK_FLAGS_PURCHASED);
		}

		public void SetUserBundlePack(int bundleId, long seenTime)
		{
			ActiveBundlePackMessage = Data.bundlePacks.data.GetValueOrDefault(bundleId);
			
			Data.userBundlePack = new UserBundlePackMessage();
			Data.userBundlePack.bundleId = bundleId;
			// For example, seen at 1000 with duration 600 gives endTime 1600. The bundleId must
			// exist in the catalogue, or ActiveBundlePackMessage is null here.
			Data.userBundlePack.endTime = seenTime + ActiveBundlePackMessage.duration;
			Data.userBundlePack.bundleFlags = USER_BUNDLE_PACK_FLAGS_NONE;
		}

		public void MarkUserBundlePackAsPurchased()
		{
			// Setting endTime to now ends the offer (TimeLeft ≤ 0) and starts the cooldown from
			// the purchase moment.
			Data.userBundlePack.endTime = TimeUtils.Now;
			Data.userBundlePack.bundleFlags |= USER_BUNDLE_PACK_FLAGS_PURCHASED;
		}
		
		public bool ShouldShowTimer()
		{
			return !ActiveBundlePackMessage.displayInfo.hideTimer;
		}
		
		public string LabelInPlaceOfTimer
		{
			get
			{
				return ActiveBundlePackMessage.displayInfo.labelInPlaceOfTimer;
			}
		}

		public List<BundlePackContentMessage> Content
		{
			get
			{
				return ActiveBundlePackMessage.content;
			}
		}

		public string ProductId 
		{
			get
			{
				return ActiveBundlePackMessage.productId;
			}
		}
		
		public long TimeLeft
		{
			get
			{
				if( HasUserBundlePack() )
				{
					// This goes negative after the end time, so callers compare it against 0.
					return Data.userBundlePack.endTime - TimeUtils.Now;
				}
				return 0;
			}
		}
		
		public string Title
		{
			get
			{
				return ActiveBundlePackMessage.displayInfo.title;
			}
		}
		
		public List<int> FeaturedItemIds
		{
			get
			{
				return ActiveBundlePackMessage.displayInfo.featuredItemIds;
			}
		}

		public string OldProductId
		{
			get
			{
				return ActiveBundlePackMessage.displayInfo.oldProduct;
			}
		}
		
		public int DisplayedDiscount
		{
			get
			{
				return ActiveBundlePackMessage.displayInfo.discount;
			}
		}
		
		private long GetCooldownForBundleId(int bundleId)
		{
			BundlePackMessage matchedBundlePack = Data.bundlePacks.data.GetValueOrDefault(bundleId);
			if(matchedBundlePack != null)
			{
				return matchedBundlePack.cooldown;
			}
			return 0;
		}

		
		private bool IsUserBundleFlagSet( int flag )
		{
			// The test is true only when every bit in flag is set. For the single-bit flags used
			// here, that means the bit is on.
			return (Data.userBundlePack.bundleFlags & flag) == flag;
		}
		
		private bool IsBundleFlagSet( BundlePackMessage bundlePack, int flag )
		{
			return (bundlePack.flags & flag) == flag;
		}
		
		private bool IsBundlePackBlockedByChain(BundlePackMessage bundlePack)
		{
			if( !IsBundleFlagSet(bundlePack, BUNDLE_PACK_FLAGS_CHAIN)) 
			{
				return false;
			}

			if( Data.userBundlePack == null )
			{
				// A chain pack needs an earlier user pack, so a user with none is blocked.
				return true;
			}
			
			// A chain pack that is the user's current, unpurchased pack stays eligible, so it can
			// be offered again.
			if(IsUserBundlePackOnlySeen(bundlePack.bundleId))
			{
				return false;
			}
			
			if( bundlePack.criteria.previousPurchaseIds != null )
			{
				for( int k = 0; k < bundlePack.criteria.previousPurchaseIds.Length; k++ )
				{
					int previousPurchaseId = bundlePack.criteria.previousPurchaseIds[ k ];
					// The block lifts only when the user's current pack is one of the listed
					// predecessors and was bought. For example, ids {7} with pack 7 purchased
					// unblocks, while pack 7 only seen stays blocked.
					if( Data.userBundlePack.bundleId == previousPurchaseId && IsUserBundlePackPurchased() )
					{
						return false;
					}
				}
			}
			
			return true;
		}
		
		private bool DoesUserMeetRequirementsForBundlePack(BundlePackMessage bundlePackMessage)
		{
			if(bundlePackMessage == null)
			{
				return false;
			}

			int userLevel = UserInfo.Instance.Level;
			// The level bounds are inclusive at both ends.
			if(userLevel > bundlePackMessage.maxLevel || userLevel < bundlePackMessage.minLevel)
			{
				return false;
			}
		
			bool userIsPayer = UserInfo.Instance.IsPayer;
			// Payers need criteria.Payer and non-payers need criteria.NonPayer.
			if(userIsPayer && !bundlePackMessage.criteria.Payer)
			{
				return false;
			}
			else if(!userIsPayer && !bundlePackMessage.criteria.NonPayer)
			{
				return false;
			}

			if(IsBundlePackBlockedByChain(bundlePackMessage))
			{
				return false;
			}
			
			int lastPurchasedBundleTime = UserInfo.Instance.LastPurchaseTime;
			// For example, Now 5000, last purchase 4000 and threshold 1000 give a difference of
			// 1000 ≤ 1000, so the pack is refused. More time than the threshold must have passed.
			if( (TimeUtils.Now - lastPurchasedBundleTime) <= bundlePackMessage.criteria.numberOfSecondsSinceLastPurchase )
			{
				return false;
			}

			return true;
		}
	}
}
