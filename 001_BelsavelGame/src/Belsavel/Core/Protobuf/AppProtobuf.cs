#pragma warning disable 109

using ProtoBuf;

#region Extension Methods

namespace Belsavel.Core.Protobuf
{
using System;
using System.Collections.Generic;

	/// <summary>
	/// Static helpers callable on any IDictionary. Update gives overwrite semantics where plain Add
	/// would throw on an existing key. CopyTo and CopyFrom convert between a dictionary and a pair
	/// of parallel key and value arrays.
	/// </summary>
	internal static class S8DictionaryExtensions
	{
		/// <summary>
		/// Forwards to Add(key, value), so a key that is already present throws exactly as the
		/// two-argument Add does.
		/// </summary>
		public static void Add<K, V> (this IDictionary<K, V> dictionary, KeyValuePair<K, V> keyValuePair)
		{
			dictionary.Add (keyValuePair.Key, keyValuePair.Value);
		}

		/// <summary>
		/// Removes any existing entry and then adds the new one, so the call replaces rather than
		/// throws. Example: with {1:"a"}, Update(1, "b") removes key 1 and adds 1:"b".
		/// Dictionary&lt;K,V&gt; throws ArgumentNullException on a null key at the ContainsKey
		/// check.
		/// </summary>
		public static void Update<K, V> (this IDictionary<K, V> dictionary, K key, V value)
		{
			// Without this removal, Add would throw ArgumentException for a key that is already
			// present.
			if (dictionary.ContainsKey (key)) {
				dictionary.Remove (key);
			}
			dictionary.Add (key, value);
		}

		public static void Update<K, V> (this IDictionary<K, V> dictionary, KeyValuePair<K, V> keyValuePair)
		{
			dictionary.Update (keyValuePair.Key, keyValuePair.Value);
		}
		
		/// <summary>
		/// Both arrays are sized to Count, so an empty dictionary yields two zero-length arrays.
		/// CopyFrom pairs keys[i] with values[i]. That pairing holds for Dictionary&lt;K,V&gt;,
		/// whose Keys and Values collections enumerate in the same order.
		/// </summary>
		public static void CopyTo<K, V> (this IDictionary<K, V> dictionary, out K[] keys, out V[] values)
		{
			keys = new K[dictionary.Count];
			values = new V[dictionary.Count];
			dictionary.Keys.CopyTo (keys, 0);
			dictionary.Values.CopyTo (values, 0);
		}

		/// <summary>
		/// Merges into the existing contents and never clears them. Because it goes through Update,
		/// a key repeated in the array ends with its last value. Example: keys {1,2,3} and values
		/// {10,20} give count 2, so 1:10 and 2:20 are written and key 3 is ignored.
		/// </summary>
		public static void CopyFrom<K, V> (this IDictionary<K, V> dictionary, K[] keys, V[] values)
		{
			// A null array on either side makes the call a no-op instead of throwing on .Length.
			if (keys == null || values == null) {
				return;
			}
			
			var count = Math.Min (keys.Length, values.Length);
			for (int i = 0; i < count; ++i) {
				dictionary.Update (keys [i], values [i]);
			}
		}

		/// <summary>
		/// TryGetValue sets the out value to default(V) when the key is missing, so this returns 0
		/// or null rather than throwing.
		/// </summary>
		public static V GetValueOrDefault<K, V> (this IDictionary<K, V> dict, K key)
		{
			V value;
			dict.TryGetValue (key, out value);
			return value;
		}

		public static bool IsEmpty<K, V> (this IDictionary<K, V> dict)
		{
			return dict.Count == 0;
		}
	}
}

#endregion


namespace Belsavel.Game.Trade.ChangeEvents
{
	using System;
	using System.Collections.Generic;
	using ProtoBuf;
	using Belsavel.Core;
	using Belsavel.Core.AppConstants;
	using Belsavel.Core.ChangeEvents;
	using Belsavel.Core.Protobuf;
	using Belsavel.Currency;
	using Belsavel.CurrencyShop;
	using Belsavel.DecorationNodes;
	using Belsavel.DisplayNotice;
	using Belsavel.Items;

	/// <summary>
	/// Trade change event carrying an item id and quantity pair, a slot index and a price, plus the
	/// shared ChangeEventMessage.
	/// </summary>
	[ProtoContract]
	public class AddSaleItemChangeEventMessage : ProtobufMessage, IChangeEvent, ISerializableByteArray
	{
		/// <summary>
		/// Leaves every member at its default, including a null ChangeEventMessage, which decoding
		/// then fills.
		/// </summary>
		public AddSaleItemChangeEventMessage ()
		{
		}
	
		/// <summary>
		/// Chains to the empty constructor, then creates a new ChangeEventMessage. It wraps itemId
		/// and itemQuantity into one ItemQuantityMessage. The this. prefix is needed because the
		/// parameter itemQuantity shadows the field of the same name.
		/// </summary>
		public AddSaleItemChangeEventMessage (int itemId, int itemQuantity, int slotIndex, int price) : this ()
		{
			ChangeEventMessage = new ChangeEventMessage ();
			this.itemQuantity = new ItemQuantityMessage (itemId, itemQuantity);
			this.slotIndex = slotIndex;
			this.price = price;
		}
	
		/// <summary>
		/// On the wire only the number 1 identifies this member. Name sets the member name
		/// protobuf-net uses for schema purposes, which differs from the PascalCase property name.
		/// </summary>
		[ProtoMember (1, IsRequired = true, Name = "changeEventMessage")]
		public ChangeEventMessage ChangeEventMessage { get; set; }

		/// <summary>
		/// Members 2 to 4 are plain fields. Renumbering any of them would make previously encoded
		/// bytes decode into the wrong member.
		/// </summary>
		[ProtoMember (2)]
		public ItemQuantityMessage itemQuantity;

		[ProtoMember (3)]
		public int slotIndex;

		[ProtoMember (4)]
		public int price;
	}

	/// <summary>
	/// Same shape as AddSaleItemChangeEventMessage, carrying only a slot index and a cost beside
	/// the ChangeEventMessage.
	/// </summary>
	[ProtoContract]
	public class AdvertiseSaleItemChangeEventMessage : ProtobufMessage, IChangeEvent, ISerializableByteArray
	{
		public AdvertiseSaleItemChangeEventMessage ()
		{
		}
	
		/// <summary>
		/// Like the sale item constructor, it always creates a new ChangeEventMessage; the empty
		/// constructor leaves it null.
		/// </summary>
		public AdvertiseSaleItemChangeEventMessage (int slotIndex, int cost) : this ()
		{
			ChangeEventMessage = new ChangeEventMessage ();
			this.slotIndex = slotIndex;
			this.cost = cost;
		}
	
		[ProtoMember (1, IsRequired = true, Name = "changeEventMessage")]
		public ChangeEventMessage ChangeEventMessage { get; set; }

		[ProtoMember (2)]
		public int slotIndex;

		[ProtoMember (3)]
		public int cost;
	}
}


namespace Belsavel.Game
{
	using System;
	using System.Collections.Generic;
	using ProtoBuf;
	using Belsavel.CellBoard;
	using Belsavel.Core;
	using Belsavel.Core.AppConstants;
	using Belsavel.Core.Protobuf;
	using Belsavel.Crafting;
	using Belsavel.Currency;
	using Belsavel.CurrencyShop;
	using Belsavel.DecorationNodes;
	using Belsavel.DisplayNotice;
	using Belsavel.Items;
	using Belsavel.Market;
	using UnityEngine;

	/// <summary>
	/// Marked for both protobuf-net and Unity serialization. The underscore fields carry
	/// ProtoMember and SerializeField, and the properties only read them.
	/// </summary>
	[ProtoContract]
	[Serializable]
	public class AppCategorySlotMessage : ProtobufMessage, ICategorySlotMessage
	{
		public AppCategorySlotMessage ()
		{
		}

		public CategorySlotMessage BaseCategorySlot {
			get {
				return _baseCategorySlot;
			}
		}

		/// <summary>
		/// Reads through BaseCategorySlot without a null check, so a message decoded without member
		/// 1 throws NullReferenceException here.
		/// </summary>
		public CategorySubcategoryPairMessage[] CategorySubcategoryPairs {
			get {
				return BaseCategorySlot.categorySubcategoryPairs;
			}
		}

		[ProtoMember (1, Name = "baseCategorySlot")]
		[SerializeField]
		public CategorySlotMessage _baseCategorySlot;

		[ProtoMember (2, Name = "itemIds")]
		[SerializeField]
		public List<int> _itemIds;

		/// <summary>
		/// Starts as an empty list, so a message built in code or decoded without member 3 has an
		/// empty list rather than null, unlike _itemIds.
		/// </summary>
		[ProtoMember (3)]
		public List<int> subCategorySlotIds = new List<int> ();

		[ProtoMember (4)]
		public bool isToplevel;
		
		[ProtoMember (5)]
		public int storageType;

		/// <summary>
		/// Has no ProtoMember attribute, so protobuf-net neither writes nor reads it, and it stays
		/// null after decoding.
		/// </summary>
		public List<AppCategorySlotMessage> _subcategories;
	}

	/// <summary>
	/// Unlike its neighbours this class has no [Serializable] attribute, so only its protobuf-net
	/// contract applies.
	/// </summary>
	[ProtoContract]
	public class AppCellMessage : ProtobufMessage, ICellMessage
	{
		public AppCellMessage ()
		{
		}
		
		/// <summary>
		/// Never returns null. The first read on a message lacking member 1 creates an empty
		/// CellMessage and stores it in _baseCell. That member is therefore non-null from then on
		/// and is included in any later encoding. Direct reads of _baseCell skip this and can still
		/// see null.
		/// </summary>
		public CellMessage BaseCell {
			get {
				if (_baseCell == null) {
					_baseCell = new CellMessage ();
				}
				return _baseCell;
			}
		}
		
		[ProtoMember (1, Name = "baseCell")]
		public CellMessage _baseCell;

		[ProtoMember (2)]
		public bool isConnectedToRoad;

		[ProtoMember (3)]
		public bool needsTap;

		[ProtoMember (4)]
		public int completedOrders;

		[ProtoMember (5)]
		public string activeOrderHash;

		[ProtoMember (6)]
		public UserDefinedNodesMessage userDefinedNodesMessage;

		[ProtoMember (7)]
		public int unlockedSlotCount;

		/// <summary>
		/// Unlike subCategorySlotIds in AppCategorySlotMessage, this list has no initializer and
		/// can be null.
		/// </summary>
		[ProtoMember (8)]
		public List<int> itemsInSlots;

		[ProtoMember (9)]
		public int keyForSlotPricingSchedule;
	}

	[ProtoContract]
	[Serializable]
	public class AppCoinPackageMessage : ProtobufMessage, ICoinPackageMessage
	{
		public AppCoinPackageMessage ()
		{
		}

		public CoinPackageMessage BaseCoinPackage {
			get {
				return _basePackage;
			}
		}

		public string PrefabName {
			get {
				return _prefabName;
			}
		}

		/// <summary>
		/// Returns 0.0 when member 3 was never set or decoded.
		/// </summary>
		public double Multiplier {
			get {
				return _multiplier;
			}
		}

		[ProtoMember (1, Name = "basePackage")]
		[SerializeField]
		public CoinPackageMessage _basePackage;

		[ProtoMember (2, Name = "prefabName")]
		[SerializeField]
		public string _prefabName;

		[ProtoMember (3, Name = "multiplier")]
		[SerializeField]
		public double _multiplier;
	}

	/// <summary>
	/// Flat configuration message whose members are grouped into numeric ranges with gaps between
	/// them. New members can take unused numbers, but existing numbers must not be reused for a
	/// different meaning or type.
	/// </summary>
	[ProtoContract]
	[Serializable]
	public class AppConstantsMessage : ProtobufMessage, ISharedConstants
	{
		public AppConstantsMessage ()
		{
		}
		
		public SharedConstantsMessage SharedConstants {
			get {
				return sharedConstants;
			}
		}
		
		[ProtoMember (1)]
		public SharedConstantsMessage sharedConstants;
		
		[ProtoMember (2)]
		public float minCameraZoom;

		[ProtoMember (3)]
		public float maxCameraZoom;
		
		[ProtoMember (4)]
		public int buildingStorageType;

		[ProtoMember (5)]
		public int buildingStorageCapacity;

		[ProtoMember (6)]
		public IntToIntDictionaryMessage orderAmountForMasteryStarSchedule;

		[ProtoMember (7)]
		public int maxRevenueAccumulationTime;
		
		[ProtoMember (8)]
		public int minRevenueAccumulationTime;
		
		[ProtoMember (9)]
		public int revenuePerTile;
		
		[ProtoMember (10)]
		public int dailyRevenueBase;
		
		[ProtoMember (11)]
		public int numRevenueDoobersDisplay;
		
		[ProtoMember (12)]
		public IntToStringDictionaryMessage itemLockedImage;

		[ProtoMember (15)]
		public int preAuthNotificationMinLevel;

		[ProtoMember (16)]
		public TrainStationDataDictionaryMessage trainStationDataPerBoard;

		[ProtoMember (20)]
		public bool citizenEnabled;
		 
		[ProtoMember (21)]
		public int maxNumOfCitizens;

		[ProtoMember (22)]
		public SpawnScheduleMessage citizenSpawnSchedule;

		[ProtoMember (23)]
		public IntToStringArrayDictionaryMessage citizenArtPrefabNameDict;
		
		[ProtoMember (24)]
		public int regularCitizenSpeechBubbleShortInterval;
		
		[ProtoMember (25)]
		public int regularCitizenSpeechBubbleSpawnCount;
		
		[ProtoMember (26)]
		public int regularCitizenSpeechBubbleMaxOnScreen;
		
		[ProtoMember (27)]
		public int regularCitizenSpeechBubbleLongInterval;
		
		[ProtoMember (28)]
		public int regularCitizenSpeechBubbleLongIntervalMax;
		
		[ProtoMember (29)]
		public int regularCitizenSpeechBubbleDailyMax;

		[ProtoMember (30)]
		public int citizenSpeechDuration;

		[ProtoMember (31)]
		public int transientCitizenAutoCTADismissTime;

		[ProtoMember (32)]
		public List<string> regularCitizenSpeechAppStringKeys;

		[ProtoMember (33)]
		public List<string> transientCitizenSpeechAppStringKeys;

		[ProtoMember (51)]
		public float speedupMultiplier;
		
		[ProtoMember (52)]
		public int minSpeedupPrice;
		
		[ProtoMember (53)]
		public int freeSpeedupThreshold;
		
		/// <summary>
		/// Declared after members 51 to 53 yet numbered 13. protobuf-net matches by number, so a
		/// member's position in the class has no effect on encoding.
		/// </summary>
		[ProtoMember (13)]
		public int houseBasePrice;

		[ProtoMember (14)]
		public int housePriceMultiplier;

		[ProtoMember (50)]
		public int civicPriceMultiplier;
		
		[ProtoMember (54)]
		public float housePricePower;
		
		[ProtoMember (55)]
		public float civicPricePower;

		[ProtoMember (58)]
		public int containerPriceMultiplier;
		
		[ProtoMember (59)]
		public float containerPricePower;
		
		[ProtoMember (100)]
		public int socialPointsItemId;

		[ProtoMember (101)]
		public int socialPointsCap;
		
		[ProtoMember (102)]
		public int socialPointsCleanServingCapacity;

		[ProtoMember (103)]
		public int androidAuthenticateElapse;

		[ProtoMember (104)]
		public int socialPlatformAuthenticateMinLevel;

		/// <summary>
		/// The attribute carries the value 20, but it does not initialize the field. In C# the
		/// field starts at 0 until it is assigned or decoded.
		/// </summary>
		[ProtoMember (200)]
		[S8ServerDefaultValueAttribute(20)]
		public int facebookInitialLoginBonusFavor;

		[ProtoMember (201)]
		[S8ServerDefaultValueAttribute(50)]
		public int facebookMaximumRequests;

		[ProtoMember (202)]
		[S8ServerDefaultValueAttribute(86400)]
		public int fbTimeLimitPerRequest;

		[ProtoMember (204)]
		public bool isFacebookSupported;

		[ProtoMember (205)]
		public int facebookLoginDialogMinLevel;

		[ProtoMember (206)]
		public int facebookFriendListPageExpirationTime;

		[ProtoMember (207)]
		public bool facebookInitialLoginBonusEnabled;

		[ProtoMember (300)]
		public int maxQuantityPerStack;

		/// <summary>
		/// Numbers 301 and 302 hold int values under the _DEPRECATED names, while 304 and 305 hold
		/// float values. Each pair is decoded independently of the other.
		/// </summary>
		[ProtoMember (301)]
		public int maxListingPriceMultiplier_DEPRECATED;

		[ProtoMember (302)]
		public int minListingPriceMultiplier_DEPRECATED;

		[ProtoMember (303)]
		public int tradingPostForceRefreshFavorCost;

		[ProtoMember (304)]
		public float maxListingPriceMultiplier;

		[ProtoMember (305)]
		public float minListingPriceMultiplier;

		[ProtoMember (306)]
		public int sideShopAdvertisingFavorCost;

		[ProtoMember (307)]
		public long tradingPostPollInterval;

		[ProtoMember (308)]
		public long tradingPostExpirationTime;

		[ProtoMember (309)]
		public long sideShopFreeAdvertisingDuration;

		[ProtoMember (310)]
		public IntToIntDictionaryMessage userSideShopSlotCostSchedule;

		[ProtoMember (311)]
		public long tradingPostPollBackOffTime;
		
		[ProtoMember (312)]
		public long tradingPostFreshnessDuration;

		[ProtoMember (313)]
		public long sideShopPollInterval;

		[ProtoMember (314)]
		public long sideShopPollBackOffTime;

		[ProtoMember (315)]
		public long sideShopFreshnessDuration;
		
		[ProtoMember (316)]
		public List<string> tradingPostSellableItemCategoryKeys;
		
		[ProtoMember (317)]
		public List<int> socialTradingBlacklistedItemIds;

		[ProtoMember (400)]
		public float progressionHintDelayFromSessionStart;
		
		[ProtoMember (401)]
		public float progressionHintDelayFromLastSeen;
		
		[ProtoMember (402)]
		public int progressionHintCountDailyMax;
		
		[ProtoMember (2000)]
		public int expansionGroundTileItemId;
		
		[ProtoMember (2002)]
		public int achievementExpansionCountOffset;

		[ProtoMember (3001)]
		public AppNotificationScheduleMessage[] notificationsSchedules;

		[ProtoMember (3002)]
		public int notificationReminderLapsed;

		[ProtoMember (3003)]
		public long preAuthNotificationSurfaceElapsed;

		[ProtoMember (3004)]
		public int[] preAuthNotificationLevelSchedule;

		[ProtoMember (3005)]
		public long preAuthNotificationSurfaceElapsedLong;

		[ProtoMember (3006)]
		public int preAuthNotificationShortAttempts;

		[ProtoMember (3007)]
		public AppReminderNotificationScheduleMessage[] appReminderNotificationSchedule;
		
		[ProtoMember (4000)]
		public PersonalizedItemNameDictionaryMessage personalizedItemNameDictionary;
		
		[ProtoMember (4011)]
		public float maxStorageCapacityBeforeDiscard;
		
		[ProtoMember (4012)]
		public int homeFavorButtonMinLevel;

		[ProtoMember (4013)]
		public int universalPermitMinLevel;
		
		[ProtoMember (6000)]
		public int ftueTutorialId;
		
		[ProtoMember (6001)]
		public int permitTutorialId;
		
		[ProtoMember (6002)]
		public int expansionTutorialTriggerExpansionId;
		
		[ProtoMember (6003)]
		public int expansionTutorialId;
		
		[ProtoMember (6004)]
		public int permitTutorialTriggerItemId;

		[ProtoMember (6005)]
		public int spendPermitTutorialId;

		[ProtoMember (6006)]
		public int spendPermitTutorialItemId;

		[ProtoMember (6007)]
		public int spendPermitTutorialTriggerCityHallLevel;

		[ProtoMember (6008)]
		public int industryTutorialId;

		[ProtoMember (6009)]
		public int industryTutorialBusinessSubcategory;

		[ProtoMember (6010)]
		public int socialTradingTutorialId;

		[ProtoMember (6011)]
		public int socialTradingTutorialTriggerCityHallLevel;

		[ProtoMember (6012)]
		public int timedOrderTutorialId;

		[ProtoMember (7000)]
		public int orderBoardSpeedupFavorCost;

		[ProtoMember (7001)]
		public long orderDiscardRefreshTime;

		[ProtoMember (7003)]
		public long orderBoardMinBufferedOrdersThreshold;

		[ProtoMember (7004)]
		public IntToIntDictionaryMessage orderSubmitRefreshTimePerCityHallLevelSchedule;

		[ProtoMember (7010)]
		public int orderBoardCraftStackValue;

		[ProtoMember (7011)]
		public int orderBoardRefreshMinLevel;

		[ProtoMember (8000)]
		public int trainStationSlotItemId;

		[ProtoMember (8500)]
		public int roadItemId;

		[ProtoMember (9000)]
		public Belsavel.Game.OrderDifficultyStarsScheduleMessage orderDifficultyStarsSchedule;

		[ProtoMember (9001)]
		public Belsavel.Game.AppFirstTimeUserOrdersMessage firstTimeUserOrders;

		[ProtoMember (9002)]
		public Belsavel.Game.OrderDifficultySpreadScheduleMessage orderDifficultySpreadSchedule;
		
		[ProtoMember (9003)]
		public int orderDifficultySpreadOverride;
		
		[ProtoMember (9004)]
		public int goodsTrainAnimateOutDelaySeconds;

		[ProtoMember (9005)]
		public int revenueCollectionSuppressTillCityHallLevel;

		[ProtoMember (9006)]
		public int targetRevenueCoinsPerDoober;

		[ProtoMember (9007)]
		public int numRevenueDoobersDisplayCap;

		[ProtoMember (9008)]
		public IntToIntDictionaryMessage houseBuildMaturityPerCityHallLevelSchedule;

		[ProtoMember (9009)]
		public int numRevenueDooberPerBusiness;

		[ProtoMember (9010)]
		public int numRevenuePositionCap;

		[ProtoMember (10000)]
		public ContainerPartsScheduleMessage slotUnlockScheduleForContainers;

		[ProtoMember (10001)]
		public ContainerPartsScheduleMessage slotUnlockScheduleForPremiumContainers;

		[ProtoMember (10002)]
		public ContainerPartsScheduleMessage slotUnlockScheduleForBusinessContainers;
		
		[ProtoMember (10003)]
		public ContainerPartsScheduleMessage slotUnlockScheduleForPremiumBusinessContainers;

		[ProtoMember (11003)]
		public int timedOrderSetItemId;

		[ProtoMember (11100)]
		public long timedOrderSetTimeout;

		[ProtoMember (11103)]
		public long timedOrderSetCooldown;

		[ProtoMember (11104)]
		public int timedOrderSetCooldownFavorCost;

		[ProtoMember (11105)]
		public int timedOrderSetRefreshCost;

		[ProtoMember (11106)]
		public int timedOrderSetRefreshCooldown;

		[ProtoMember (11107)]
		public long timedOrderSetExpireNotificationWarningTime;

		[ProtoMember (11108)]
		public int timedOrderSetRewardCurrencyId;
		
		[ProtoMember (11110)]
		public float timedOrderSetCitizenSpawnPointX;
		
		[ProtoMember (11111)]
		public float timedOrderSetCitizenSpawnPointZ;
		
		[ProtoMember (11112)]
		public float timedOrderSetCitizenSpawnRadius;
		
		[ProtoMember (11113)]
		public int timedOrderSetCitizenAutoCTADismissTime;

		[ProtoMember (11114)]
		public long timedOrderSetActiveOrderToasterTime;

		[ProtoMember (11115)]
		public IntToIntDictionaryMessage timedOrderSetBalloonSchedule;

		[ProtoMember (11116)]
		public AppTimedOrderSetBalloonDistributionsDictionaryMessage timedOrderSetBalloonDistributionsDictionary;

		[ProtoMember (12000)]
		public string orderBoardFeatureKey;

		[ProtoMember (12001)]
		public string timedOrderSetFeatureKey;

		[ProtoMember (12002)]
		public string craftingFeatureKey;

		[ProtoMember (12003)]
		public string shopFeatureKey;
	}

	/// <summary>
	/// Craft data wrapping a CraftMessage. Ordering is delegated to that base craft, and the level
	/// range starts at requiredCityHallLevel with no upper bound.
	/// </summary>
	[ProtoContract]
	[Serializable]
	public class AppCraftMessage : ProtobufMessage, ICraftMessage, IComparable, ILevelRangeInfo
	{
		public AppCraftMessage ()
		{
		}
		
		/// <summary>
		/// Reads BaseCraft without a null check, so it and both product properties throw
		/// NullReferenceException when _baseCraft is null.
		/// </summary>
		public bool HasProduct ()
		{
			return BaseCraft.product != null;
		}
		
		/// <summary>
		/// Returns 0 when the base craft has no product; the same holds for ProductItemQuantity
		/// below.
		/// </summary>
		public int ProductItemId {
			get {
				if (HasProduct ()) {
					return BaseCraft.product.itemId;
				}
				
				return 0;
			}
		}
		
		public int ProductItemQuantity {
			get {
				if (HasProduct ()) {
					return BaseCraft.product.quantity;
				}
				
				return 0;
			}
		}

		public CraftMessage BaseCraft {
			get {
				return _baseCraft;
			}
		}

		/// <summary>
		/// The ordering is whatever CraftMessage.CompareTo decides. A non-AppCraftMessage argument
		/// throws InvalidCastException at the cast. A null argument passes the cast, then throws
		/// NullReferenceException on that.BaseCraft.
		/// </summary>
		public int CompareTo (object obj)
		{
			var that = (AppCraftMessage)obj;
			return BaseCraft.CompareTo (that.BaseCraft);
		}

		public int MinLevel {
			get {
				return requiredCityHallLevel;
			}
		}
		
		/// <summary>
		/// int.MaxValue means any level at or above MinLevel falls inside the range.
		/// </summary>
		public int MaxLevel {
			get {
				return int.MaxValue;
			}
		}
		
		// This is used to determine whether a craft is selectable in the UI.
		bool _isSelectionEnabled = true;
		/// <summary>
		/// Not a ProtoMember, so every decoded craft starts with selection enabled. Clone is the
		/// shown path that carries a false value over.
		/// </summary>
		public bool IsSelectionEnabled {
			get {
				return _isSelectionEnabled;
			}
			set {
				_isSelectionEnabled = value;
			}
		}

		/// <summary>
		/// Only the base craft reference and the selection flag are copied. requiredMasteryStars,
		/// requiredCityHallLevel, thumbnail and isTutorial stay at their defaults. Example: an
		/// original with requiredCityHallLevel 5 has MinLevel 5, while its clone reports MinLevel
		/// 0. Edits made through either object's BaseCraft are visible in both.
		/// </summary>
		public AppCraftMessage Clone ()
		{
			var newCraft = new AppCraftMessage ();
			newCraft._baseCraft = this.BaseCraft; // shallow copy
			newCraft.IsSelectionEnabled = this.IsSelectionEnabled;
			return newCraft;
		}

		[ProtoMember (1, Name = "baseCraft")]
		public CraftMessage _baseCraft;

		[ProtoMember (2)]
		public int requiredMasteryStars;

		[ProtoMember (3)]
		public int requiredCityHallLevel;

		[ProtoMember (4)]
		public string thumbnail;

		[ProtoMember (5)]
		public bool isTutorial;
	}

	/// <summary>
	/// Holds only the base decoration node message as member 1 and exposes it read-only.
	/// </summary>
	[ProtoContract]
	[Serializable]
	public class AppDecorationNodeMessage : ProtobufMessage, IDecorationNodeMessage
	{
		public AppDecorationNodeMessage ()
		{
		}
		
		public DecorationNodeMessage BaseDecorationNodeMessage {
			get {
				return _baseDecorationNodeMessage;
			}
		}
		
		[ProtoMember (1, Name = "baseDecorationNodeMessage")]
		public DecorationNodeMessage _baseDecorationNodeMessage;
	}
}

namespace Belsavel.Game.DisplayNotice
{
	using System;
	using System.Collections.Generic;
	using ProtoBuf;
	using Belsavel.Core;
	using Belsavel.Core.AppConstants;
	using Belsavel.Core.Protobuf;
	using Belsavel.Currency;
	using Belsavel.CurrencyShop;
	using Belsavel.DecorationNodes;
	using Belsavel.DisplayNotice;
	using Belsavel.Items;

	/// <summary>
	/// Notice whose controller name is a constant string, identical for every instance. Members 1
	/// to 4 have the same numbers and types as AppDynamicWorldEventNoticeMessage.
	/// </summary>
	[ProtoContract]
	[Serializable]
	public class AppDynamicBasicNoticeMessage : ProtobufMessage, INoticeMessage
	{
		public AppDynamicBasicNoticeMessage ()
		{
		}
		
		public DisplayNoticeMessage DisplayNotice {
			get {
				return displayNotice;
			}
		}
		
		/// <summary>
		/// Returns a fixed fully qualified class name and ignores every field.
		/// </summary>
		public string ControllerNamespaceAndClassName {
			get {
				return "Belsavel.Game.DisplayNotice.AppDynamicBasicNoticeViewController";
			}
		}
		
		[ProtoMember (1)]
		public DisplayNoticeMessage displayNotice;
		
		[ProtoMember (2)]
		public string displayNoticeVersion;

		[ProtoMember (3)]
		public int endTime;

		[ProtoMember (4)]
		public string prefabName;
	}

	/// <summary>
	/// Gift notice whose reward is a currency group plus an item quantity array, with its own
	/// header, body and action texts.
	/// </summary>
	[ProtoContract]
	[Serializable]
	public class AppDynamicSingleGiftNoticeMessage : ProtobufMessage, INoticeMessage
	{
		public AppDynamicSingleGiftNoticeMessage ()
		{
		}
		
		public DisplayNoticeMessage DisplayNotice {
			get {
				return displayNotice;
			}
		}
		
		public string ControllerNamespaceAndClassName {
			get {
				return "Belsavel.Game.DisplayNotice.AppDynamicSingleGiftNoticeViewController";
			}
		}
		
		[ProtoMember (1)]
		public DisplayNoticeMessage displayNotice;
		
		[ProtoMember (2)]
		public string prefabName;
		
		[ProtoMember (3)]
		public int giftId;
		
		[ProtoMember (4)]
		public GameCurrencyAmountGroupMessage currencyGroupReward;
		
		/// <summary>
		/// Arrays hold no entries until assigned or decoded, so readers should expect null.
		/// </summary>
		[ProtoMember (5)]
		public ItemQuantityMessage[] itemRewards;
		
		[ProtoMember (6)]
		public string headerText;
		
		[ProtoMember (7)]
		public string bodyText;
		
		[ProtoMember (8)]
		public string mainActionText;
	}
	
	/// <summary>
	/// Same member layout as AppDynamicBasicNoticeMessage; only the returned controller name
	/// differs.
	/// </summary>
	[ProtoContract]
	[Serializable]
	public class AppDynamicWorldEventNoticeMessage : ProtobufMessage, INoticeMessage
	{
		public AppDynamicWorldEventNoticeMessage ()
		{
		}
		
		public DisplayNoticeMessage DisplayNotice {
			get {
				return displayNotice;
			}
		}
		
		public string ControllerNamespaceAndClassName {
			get {
				return "Belsavel.Game.DisplayNotice.AppDynamicWorldEventNoticeViewController";
			}
		}
		
		[ProtoMember (1)]
		public DisplayNoticeMessage displayNotice;
		
		[ProtoMember (2)]
		public string displayNoticeVersion;

		[ProtoMember (3)]
		public int endTime;

		[ProtoMember (4)]
		public string prefabName;
	}
}

namespace Belsavel.Game
{
	using System;
	using System.Collections.Generic;
	using ProtoBuf;
	using Belsavel.Core.Protobuf;
	using Belsavel.CurrencyShop;
	using Belsavel.DecorationNodes;
	using Belsavel.Items;
	using UnityEngine;

	/// <summary>
	/// Wraps a base entity as member 1, adding a global craft queue id and a name as members 2 and
	/// 3.
	/// </summary>
	[ProtoContract]
	[Serializable]
	public class AppEntityMessage : ProtobufMessage, IEntityMessage
	{
		public AppEntityMessage ()
		{
		}
		
		public EntityMessage BaseEntity {
			get {
				return _baseEntity;
			}
		}

		[ProtoMember (1, Name = "baseEntity")]
		[SerializeField]
		public EntityMessage _baseEntity;
		
		[ProtoMember (2)]
		public int globalCraftQueueId;

		[ProtoMember (3)]
		public string name;
	}
}
