using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Belsavel.Ads;
using Belsavel.Ads.UI;
using Belsavel.BundlePacks;
using Belsavel.BundlePacks.UI;
using Belsavel.CellBoard;
using Belsavel.CellBoard.PositionFinders;
using Belsavel.Core;
using Belsavel.Core.API;
using Belsavel.Core.AppConstants;
using Belsavel.Core.GameContext;
using Belsavel.Core.Initialization;
using Belsavel.Core.Protobuf;
using Belsavel.Core.SocialSignOn;
using Belsavel.Crafting;
using Belsavel.DisplayNotice;
using Belsavel.Currency;
using Belsavel.DecorationNodes;
using Belsavel.Expansion;
using Belsavel.CurrencyShop;
using Belsavel.CameraTools;
using Belsavel.Game.Trade;
using Belsavel.Game.WorldEvent;
using Belsavel.GlobalCraftQueue;
using Belsavel.UI;
using Belsavel.WorldEvent;
using Belsavel.Game.CellBoard.PositionFinders;
using Belsavel.Game.ChangeEvents;
using Belsavel.Game.DisplayNotice;
using Belsavel.Game.Items;
using Belsavel.InputHandling;
using Belsavel.Items;
using Belsavel.JalneLio;
using Belsavel.Loot;
using Belsavel.QuestActions;
using Belsavel.Quests;
using Belsavel.Social;
using BugsnagUtils;
using Belsavel.RewardedVideoAds;
using Belsavel.Rewards.FlyingObject;
using Belsavel.Tutorials;
using TypeReferences;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// Does what the game's start scene and its loader do: hands the type model to the messages,
	/// sets up the game context models, creates the scene's objects and logs in.
	/// </summary>
	public class GameLoader : MonoBehaviour
	{
		/// <summary>
		/// The folder the content (asset bundles and downloaded art) is served from, one subfolder
		/// per platform; the content address points here.
		/// </summary>
		public static string ContentFolder = Path.Combine(AppContext.BaseDirectory, "data", "content");

		private static bool _questsRegistered;
		private static bool _bundlePacksInitialized;
		private static bool _masteryRewardsRegistered;
		private HUDViewController _hud;
		private IDisposable _questScreens;

		private void Awake()
		{
			ProtobufMessage.Model = S8ProtobufTypeModel.Instance;
			AddModel(new UserInfo(), "UserInfo", CacheDataType.User);
			AddModel(new AppUserInfo(), "UserInfo", CacheDataType.User);
			AddModel(new SharedBoard(), "Board", CacheDataType.User);
			AddModel(new AppVersions(), "AppVersions", CacheDataType.System);
			AddModel(new SharedConstants(), "AppConstants", CacheDataType.System);
			// AssetManager takes AssetManifest from the update, so this model names the message
			// class to read it as.
			AddModel(new GameContextModel<AssetMetaInfoDictionaryMessage>(), "AssetManifest", CacheDataType.System);
			AddModel(new AppBoard(), "Board", CacheDataType.User);
			AddModel(new AppItemList(), "Items", CacheDataType.System);
			AddModel(new SharedExpansionList(), "Expansions", CacheDataType.System);
			AddModel(new BoardStorageTypeMap(), "StorageTypes", CacheDataType.System);
			AddModel(new AppConstants(), "AppConstants", CacheDataType.System);
			AddModel(new AppItemSummaries(), "ItemSummaries", CacheDataType.User);
			AddModel(new AppStrings(), "AppStrings", CacheDataType.System);
			AddModel(new CityHallLevelList(), "CityHallLevels", CacheDataType.System);
			AddModel(new AppCoinPackageList(), "CoinPackages", CacheDataType.System);
			AddModel(new CoinRedemptionSchedule(), "CoinRedemptionSchedule", CacheDataType.System);
			AddModel(new AppOrderList(), "Orders", CacheDataType.User);
			AddModel(new CraftList(), "Crafts", CacheDataType.System);
			AddModel(new GlobalCraftQueueList(), "GlobalCraftQueues", CacheDataType.System);
			AddModel(new AppWorldEventModel(), "WorldEvent", CacheDataType.System);
			AddModel(new UserWorldEvent(), "UserWorldEvent", CacheDataType.User);
			AddModel(new UserGlobalCraftQueueList(), "UserGlobalCraftQueues", CacheDataType.User);
			AddModel(new QuestList(), "Quests", CacheDataType.System);
			AddModel(new QuestProgressList(), "QuestProgress", CacheDataType.User);
			AddModel(new AppCategorySlotList(), "CategorySlots", CacheDataType.System);
			AddModel(new AppTimedOrderset(), "TimedOrderSet", CacheDataType.User);
			AddModel(new LootEntryList(), "LootEntries", CacheDataType.System);
			AddModel(new RewardedVideoAdsConfig(), "RewardedVideoAdsConfig", CacheDataType.User);
			AddModel(new RewardedVideoAdsUserViews(), "RewardedVideoAdsUserViews", CacheDataType.User);
			AddModel(new DecorationNodeTypeList(), "DecorationNodeTypes", CacheDataType.System);
			UserSideShop.Instance.InitGameContextModel(Singleton<GameContextController>.Instance);
			BoardPositionFinderMap.SetFinderTypeForCategory(AppCategory.ROAD, typeof(BoardPositionFinderSameCategoryCell));
			SetUpCurrencies();

			new GameObject("DeviceOrientationEventManager").AddComponent<DeviceOrientationEventManager>();
			AppConfig.Instance.Environment = BuildEnvironment.LOCAL_DEBUG;
			AppConfig.Instance.ContentVersion = "1";
			DownloadManager.Instance.BaseUrl = Path.Combine(ContentFolder, DeviceUtils.Instance.OSName);
			new GameObject("CleanClientAssetBundleCache").AddComponent<CleanClientAssetBundleCache>();
			StandIn.RegisterAsset("AssetBundleManifest", MakeAssetBundleManifest());
			new GameObject("AssetManager").AddComponent<AssetManager>();
			AssetRegistry.Instance.Initialize();
			CreateBoard();
			CreateTraffic();
			CreateEconomy();
			CreateQuests();
			CreateViews();
			CreateExtras();
			CreateOrders();
			CreateScreens();
			CoreLoopTrackUtils.Initialize();
			LoginController.OnLoginSuccess += HandleLoginSuccess;
		}

		private void Start()
		{
			Singleton<LoginController>.Instance.Login();
		}

		private void OnDestroy()
		{
			LoginController.OnLoginSuccess -= HandleLoginSuccess;
			_hud.Dismiss();
			if (_questScreens != null)
			{
				_questScreens.Dispose();
			}
		}

		private static void AddModel<TMsg>(GameContextModel<TMsg> model, string propertyName, CacheDataType cacheType) where TMsg : class
		{
			model.PropertyName = propertyName;
			model.CacheType = cacheType;
			model.InitGameContextModel(Singleton<GameContextController>.Instance);
		}

		/// <summary>
		/// What the game context controller and the app's start do for the currencies: the currency
		/// manager's catalogue and balances and the cap map take their parts of the context, and the
		/// gain hooks, caps and converters are set.
		/// </summary>
		private static void SetUpCurrencies()
		{
			IGameContextController controller = Singleton<GameContextController>.Instance;
			CurrencyManager.Instance.InitGameContextModel(controller);
			var capMap = new UserGameCurrencyCombinedCapMap();
			capMap.InitGameContextModel(controller);
			UserGameCurrencyCapMapFactory.SetCapMap(capMap);
			DefaultCurrencyAmountGainHookFactory.SetDefaultGainHookFactory(new AppCurrencyAmountGainHookFactory());
			CurrencyConverterFactory.SetConverter(new AppCurrencyConverter());
			CurrencyManager.Instance.currencyPackageConverter = new AppCurrencyPackageConverter();
			CurrencyPackageFactory.SetFactory(new AppCurrencyPackageFactory());
		}

		/// <summary>
		/// The asset bundles of the content and their dependencies, as the platform's manifest bundle
		/// holds them.
		/// </summary>
		private static AssetBundleManifest MakeAssetBundleManifest()
		{
			var manifest = new AssetBundleManifest();
			manifest.AddBundle("items", Hash128.Parse("5d41402abc4b2a76b9719d911017c592"), "shared");
			manifest.AddBundle("shared", Hash128.Parse("7d793037a0760186574b0282f2f435e7"));
			return manifest;
		}

		/// <summary>
		/// The board as the game scene holds it: the board manager with its ground, walls and grid
		/// highlights, the pathfinder (the cells' colliders are its obstacles; roads lie on their own
		/// layer) and the road connectivity check, the cell and wall decoration prefabs, the item art
		/// (blank placeholders; the fountain's holds a decoration node of type 1) and the decoration
		/// node art, the building animator and the edit mode materials.
		/// </summary>
		private static void CreateBoard()
		{
			GameObject cell = StandIn.CreatePrefab("AppCell");
			cell.AddComponent<BoxCollider>();
			AppCell appCell = cell.AddComponent<AppCell>();
			SetSerializedField(appCell, "_positionFinderType", new ClassTypeReference(typeof(BoardPositionFinderRoadConnection)));
			appCell.pivot = AddPrefabChild(cell, "Pivot").transform;
			appCell.item = AddPrefabChild(cell, "Item").AddComponent<AppCellItem>();
			cell.AddComponent<CellEventManager>();
			cell.AddComponent<EditableItemEditModeHandler>();
			cell.AddComponent<CellPulseEffect>().enabled = false;
			cell.AddComponent<AppCellMaterialState>();
			cell.AddComponent<DraggableObject>();
			cell.AddComponent<TappableObject>();
			cell.AddComponent<RotatableCell>();
			cell.AddComponent<AppDecorationNodeBehaviour>();

			GameObject wallDeco = StandIn.CreatePrefab("WallDeco");
			wallDeco.AddComponent<BoxCollider>();
			wallDeco.AddComponent<WallDecoEventManager>();
			wallDeco.AddComponent<EditableItemEditModeHandler>();
			wallDeco.AddComponent<DraggableObject>();
			wallDeco.AddComponent<TappableObject>();

			foreach (string art in new[] { "item_1", "item_10", "item_20", "item_21", "item_30", "item_31", "item_40", "item_41", "item_50", "item_51", "item_52", "item_53", "item_80", "item_81", "item_100", "item_110", "item_111", "item_112", "item_120", "item_121", "item_140", "item_141", "construction_2x2" })
			{
				GameObject prefab = StandIn.CreatePrefab(art);
				AddPrefabChild(prefab, "Body").AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Mobile/Diffuse"));
				AddPrefabChild(prefab, "Glow").AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
				StandIn.RegisterAsset(art, prefab);
			}
			AddPrefabChild(Resources.Load<GameObject>("item_40"), "Figure").AddComponent<DecorationNode>().nodeType = 1;
			foreach (string art in new[] { "car_sedan", "car_truck", "fountain_swan", "fountain_fish" })
			{
				StandIn.RegisterAsset(art, StandIn.CreatePrefab(art));
			}
			foreach (string groundTile in new[] { "item_60", "item_61" })
			{
				StandIn.RegisterAsset(groundTile, StandIn.CreatePrefab(groundTile).AddComponent<GroundBlock>().gameObject);
			}
			foreach (string wall in new[] { "item_70", "item_71" })
			{
				GameObject prefab = StandIn.CreatePrefab(wall);
				prefab.AddComponent<BoxCollider>();
				StandIn.RegisterAsset(wall, prefab.AddComponent<WallBlock>().gameObject);
			}
			StandIn.RegisterAsset("CellBuildingStateMachine", BuildingStateMachine());
			StandIn.RegisterAsset("Material/CellInvalidLocation", new Material(Shader.Find("Custom/InvalidLocation")));

			GameObject board = StandIn.CreatePrefab("Board");
			board.AddComponent<CellRegistry>();
			AppBoardManager boardManager = board.AddComponent<AppBoardManager>();
			boardManager.gridTypeRef = new ClassTypeReference(typeof(BoardGrid));
			SetSerializedField(boardManager, "_cellPrefab", cell);
			SetSerializedField(boardManager, "_adjacencyCheckLayers", (LayerMask)LayerMask.GetMask(Cell.kCellLayerName, Vehicle.kRoadLayerName));
			board.AddComponent<BoardGround>();
			board.AddComponent<BoardWallFeature>().wallDecoPrefab = wallDeco;
			board.AddComponent<HighlightGridOnRoadEdit>();
			board.AddComponent<HighlightGridOnContainerEdit>();
			board.AddComponent<BoardPathfinder>().pathfindingLayers = LayerMask.GetMask(Cell.kCellLayerName);
			board.AddComponent<RoadConnectivity>();
			Instantiate(board).name = "Board";

			var camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			camera.transform.position = new Vector3(4, 20, 4);
			camera.transform.rotation = Quaternion.Euler(90, 0, 0);

			SetSerializedField(new GameObject("CellBoardUtilsFactory").AddComponent<CellBoardUtilsFactory>(), "_cellBoardUtilsType", new ClassTypeReference(typeof(AppCellBoardUtils)));
		}

		/// <summary>
		/// The traffic as the game scene holds it: the surface of the road art that cars drive on, the
		/// car prefab (its art node a decoration node of type 0, its body on the traffic layer in the
		/// right-hand lane) and the traffic manager.
		/// </summary>
		private static void CreateTraffic()
		{
			BoxCollider roadSurface = Resources.Load<GameObject>("item_10").AddComponent<BoxCollider>();
			roadSurface.size = new Vector3(1, 0.1f, 1);
			roadSurface.center = new Vector3(0, -0.05f, 0);

			GameObject car = StandIn.CreatePrefab("Car");
			car.layer = LayerMask.NameToLayer(Vehicle.kTrafficLayerName);
			BoxCollider body = car.AddComponent<BoxCollider>();
			body.center = new Vector3(0.125f, 0.1f, 0);
			body.size = new Vector3(0.15f, 0.2f, 0.4f);
			car.AddComponent<Vehicle>();
			GameObject art = AddPrefabChild(car, "Art");
			art.AddComponent<DecorationNode>().nodeType = 0;
			SetSerializedField(car.AddComponent<VehicleArtLoader>(), "_artNode", art.transform);
			car.AddComponent<VehicleHeight>();
			StandIn.RegisterAsset("Car", car);

			new GameObject("TrafficManager").AddComponent<TrafficManager>();
		}

		/// <summary>
		/// What the scene holds for the city hall, the businesses, the trading post and the shop:
		/// their animators, the call-to-action bubble, the effects (blank placeholders), the doober
		/// carousel, the dialogs, and the main camera's states.
		/// </summary>
		private static void CreateEconomy()
		{
			StandIn.RegisterAsset(CityHallCellBehaviour.kAnimatorStateMachineName, CityHallStateMachine());
			StandIn.RegisterAsset("TradingStateMachine", TradingStateMachine());
			GameObject bubble = StandIn.CreatePrefab(CTABehaviour.kBubblePrefabName);
			bubble.AddComponent<BoxCollider>();
			StandIn.RegisterAsset(CTABehaviour.kBubblePrefabName, bubble);
			foreach (string effect in new[] { "vfx_business_upgrade", "vfx_business_order_complete", "vfx_business_revenue_collection" })
			{
				GameObject prefab = StandIn.CreatePrefab(effect);
				AddPrefabChild(prefab, "Particles").AddComponent<ParticleSystem>().duration = 0.5f;
				StandIn.RegisterAsset(effect, prefab);
			}
			StandIn.RegisterAsset("DooberCarousel", StandIn.CreatePrefab("DooberCarousel").AddComponent<DooberCarouselView>().gameObject);
			ViewPrefabs.Register(CraftDoober.kPrefabName, typeof(BoxCollider), typeof(TappableObject), typeof(CraftDooberView));
			foreach (string dialog in new[] { "NotEnoughGemsDialog", "NotEnoughCoinsDialog" })
			{
				ViewPrefabs.Register(dialog, typeof(Dialog), typeof(CurrencyUpsellView));
			}
			foreach (string dialog in new[] { "TradingDialog", "TradingLockedDialog", "WorldEventRewardDialog" })
			{
				ViewPrefabs.Register(dialog, typeof(Dialog));
			}

			GameObject camera = Camera.main.gameObject;
			camera.AddComponent<CameraStateBehaviour>();
			camera.AddComponent<CameraStateCenter>();
			camera.AddComponent<CameraController>();
		}

		/// <summary>
		/// The quests: the unlock criteria, the quest task kinds and the "GO" actions are registered
		/// (once, as the criteria add up), and the quest manager waits for the user's quests.
		/// </summary>
		private static void CreateQuests()
		{
			if (!_questsRegistered)
			{
				AppCriteria.RegisterCriteria();
				AppQuestTaskType.RegisterQuestTasks();
				QuestActionManager.Instance.RegisterAction(new AppShowQuestIdQuestAction());
				QuestActionManager.Instance.RegisterAction(new HighLightItemInMarketAction());
				QuestActionManager.Instance.RegisterAction(new AppHighLightFeaturedCategoryInMarketQuestAction());
				_questsRegistered = true;
			}
			new GameObject("QuestManager").AddComponent<QuestManager>();
		}

		/// <summary>
		/// What the scene holds for the views: the HUD (its view manager named as the sliders look
		/// it up, its animator playing the HUDStack states), the prefabs of the market, the currency
		/// shop, storage, parts, permits, upgrades, expansions, businesses and the HUD's dialogs (blank art),
		/// the expansion signs on the board, and the grid layer hidden until the board is edited.
		/// </summary>
		private void CreateViews()
		{
			GameObject hud = ViewPrefabs.Register("HUD", typeof(HUDView));
			hud.AddComponent<Animator>().runtimeAnimatorController = HUDStateMachine();
			hud.transform.Find("_hudViewMananger").name = "HUDViewManager";
			_hud = new HUDViewController(Instantiate(hud).GetComponent<HUDView>());
			ViewPrefabs.Register("ShopSlider", typeof(ReusableView), typeof(ShopView));
			ViewPrefabs.Register("ShopItemTooltip", typeof(Tooltip), typeof(ShopItemTooltipView));
			ViewPrefabs.Register("CurrencyShopDialog", typeof(Dialog), typeof(CurrencyShopView));
			ViewPrefabs.Register("CurrencyShopConfirmationDialog", typeof(Dialog), typeof(CurrencyShopConfirmationView));
			ViewPrefabs.Register("PermitNeededDialog", typeof(Dialog), typeof(PermitNeededView));
			ViewPrefabs.Register("PermitInfoDialog", typeof(Dialog), typeof(PermitInfoView));
			ViewPrefabs.Register("PermitEarnedDialog", typeof(Dialog), typeof(PermitEarnedView));
			ViewPrefabs.Register("StorageDialog", typeof(Dialog), typeof(StorageView));
			ViewPrefabs.Register("NeedPartsDialog", typeof(Dialog), typeof(NeedPartsView));
			ViewPrefabs.Register("CurrencyNeededDialog", typeof(Dialog), typeof(CurrencyNeededView));
			ViewPrefabs.Register("UpgradeBuildingDialog", typeof(Dialog), typeof(UpgradeBuildingView));
			ViewPrefabs.Register("ExpansionSlider", typeof(ReusableView), typeof(AppExpansionView)).transform.Find("_buyAllButton").gameObject.AddComponent<TweenController>();
			ViewPrefabs.Register("ExpansionProgressSlider", typeof(ReusableView), typeof(AppExpansionProgressView));
			ViewPrefabs.Register("OrderBoardSlider", typeof(ReusableView), typeof(OrderBoardView));
			ViewPrefabs.Register("MasteredBusinessSlider", typeof(ReusableView), typeof(MasteredBusinessView));
			foreach (string dialog in new[] { "PartsInfoDialog", "RoadEditInfoDialog", "SocialGiftDialog", "NeighborDialog", "SettingsDialog" })
			{
				ViewPrefabs.Register(dialog, typeof(Dialog));
			}
			ViewPrefabs.Register("ShopItemCell", typeof(RectTransform), typeof(ShopItemView));
			ViewPrefabs.Register("ShopSubCategoryCell", typeof(RectTransform), typeof(ShopSubCategoryView));
			ViewPrefabs.Register("StorageItemCell", typeof(RectTransform), typeof(StorageItemView));
			ViewPrefabs.Register("CurrencyShopItemCell", typeof(RectTransform), typeof(CurrencyShopItemView));
			ViewPrefabs.Register("PermitInfoCell", typeof(RectTransform), typeof(PermitInfoCellView));
			ViewPrefabs.Register("PermitEarnedCell", typeof(RectTransform), typeof(PermitEarnedCellView));
			ViewPrefabs.Register("PartsNeededItemCell", typeof(RectTransform), typeof(PartsNeededItemView));
			ViewPrefabs.Register("PartsNeededItemNoButtonsCell", typeof(RectTransform), typeof(PartsNeededItemView));
			ViewPrefabs.Register(GameActionShowPermitEarnedFlyingObject.kPrefabName, typeof(RectTransform));
			GameObject sign = StandIn.CreatePrefab(BoardExpansionFeature.kSignPrefabName);
			sign.AddComponent<BoxCollider>();
			sign.AddComponent<TappableObject>();
			sign.AddComponent<AppExpansionSignBehaviour>();
			StandIn.RegisterAsset(BoardExpansionFeature.kSignPrefabName, sign);
			BoardManager.Instance.gameObject.AddComponent<BoardExpansionFeature>();
			Camera.main.LayerCullingHide(BoardGrid.kGridLayerName);
		}

		/// <summary>
		/// What the scene holds for the bundle packs (the pack screens and cells; the HUD's button
		/// comes once logged in; the pack manager follows the game context, set up once), the
		/// cross-promotion (the news icon, the promotion shown after login, the settings' logo button
		/// and their dialogs), crash reporting (the notifier and its set-up), sign-in (Google Play
		/// Games, signing in without the user asking, the processing dialog), the Facebook counters,
		/// and the main camera's states for guides, with its animation (a pass over the board).
		/// </summary>
		private static void CreateExtras()
		{
			AddModel(new BundlePacksInfo(), "BundlePacksInfo", CacheDataType.User);
			AddModel(new PromotionAds(), "PromotionAds", CacheDataType.System);
			AddModel(new FacebookUserInfo(), "FacebookUserInfo", CacheDataType.User);
			if (!_bundlePacksInitialized)
			{
				BundlePacksManager.Instance.Initialize();
				_bundlePacksInitialized = true;
			}
			ViewPrefabs.Register("BundlePackButton", typeof(RectTransform), typeof(BundlePackButton));
			GameObject bundlePack = ViewPrefabs.Register("BundlePackDialog", typeof(Dialog), typeof(BundlePackView));
			SetSerializedField(bundlePack.GetComponent<BundlePackView>(), "_itemContainers", new GameObject[0]);
			AddPrefabChild(bundlePack.transform.Find("_saleTag").gameObject, "Label").AddComponent<FontController>();
			AddPrefabChild(bundlePack.transform.Find("_originalPriceTag").gameObject, "Label").AddComponent<FontController>();
			GameObject purchased = ViewPrefabs.Register("BundlePackPurchasedDialog", typeof(ReusableDialog), typeof(BundlePackPurchasedView));
			SetSerializedField(purchased.GetComponent<BundlePackPurchasedView>(), "_itemContainers", new GameObject[0]);
			ViewPrefabs.Register("BundlePackItemCell", typeof(RectTransform), typeof(BundlePackItemView));
			ViewPrefabs.Register("BundlePackFeaturedItemCell", typeof(RectTransform), typeof(BundlePackItemView));
			ViewPrefabs.Register("CurrencyShopBundlePackCell", typeof(RectTransform), typeof(CurrencyShopBundlePackView));

			Instantiate(ViewPrefabs.Register("XPromoButton", typeof(RectTransform), typeof(XPromoButton))).name = "XPromoButton";
			new GameObject("PromotionAdInitialDialog").AddComponent<PromotionAdInitialDialog>();
			ViewPrefabs.Register("PromotionAdDialog", typeof(Dialog), typeof(FullScreenPromotionAdsView));
			SetSerializedField(ViewPrefabs.Register("PromotionAdMenuDialog", typeof(Dialog), typeof(PromotionAdMenuView)).GetComponent<PromotionAdMenuView>(), "_cellSize", new Vector2(600, 120));
			ViewPrefabs.Register("PromotionAdMenuRow", typeof(RectTransform), typeof(PromotionAdMenuRowView));
			GameObject logoButton = AddPrefabChild(Resources.Load<GameObject>("SettingsDialog"), "S8LogoButton");
			AddPrefabChild(logoButton, "Logo").AddComponent<UnityEngine.UI.Image>();
			logoButton.AddComponent<S8LogoButton>();

			GameObject crashReporting = new GameObject("Bugsnag");
			crashReporting.AddComponent<Bugsnag>();
			crashReporting.AddComponent<InitializeBugsnag>();

			new GameObject("SocialSignOnManager").AddComponent<SocialSignOnManager>();
			ViewPrefabs.Register("ProcessingViewDialog", typeof(Dialog));
			SocialPlatformUtils.Instance = new SocialPlatformUtilsAndroid();
			SocialPlatformUtils.Instance.Initialize();
			SocialPlatformUtils.Instance.Authenticate(true);

			GameObject camera = Camera.main.gameObject;
			camera.AddComponent<CameraStateAnimateTo>();
			SetSerializedField(camera.AddComponent<CameraStatePlayAnimation>(), "_path", new[] { camera.transform.position, new Vector3(0, 20, 0), camera.transform.position });
			camera.AddComponent<CameraBoundaryChecker>();
		}

		/// <summary>
		/// The timed order sets, loot, rewarded videos and tracking: the change event wrappers, the
		/// analytics trackers of each category and the tracking listeners, the video rewards, the
		/// timed order set's manager and its building's animator, and the order set's dialogs,
		/// progress bar and floating text (blank art).
		/// </summary>
		private static void CreateOrders()
		{
			AppChangeEventFactoryInit.Init();
			CoinFlowTrackUtils.InitListeners();
			S8Logger logger = S8Logger.Instance;
			logger.RegisterTracker(CoinFlowTracker.CAT_COIN_FLOWS, new CoinFlowTracker());
			logger.RegisterTracker(CoreLoopTracker.CAT_CORE_LOOP, new CoreLoopTracker());
			logger.RegisterTracker(TimedOrderTracker.CAT_TIMED_ORDER, new TimedOrderTracker());
			logger.RegisterTracker(JalneLioIAPTracker.CAT_IAP, new JalneLioIAPTracker());
			logger.RegisterTracker(JalneLioRewardedVideoAdsTracker.kCatRewardedVideoAds, new JalneLioRewardedVideoAdsTracker());
			var videoRewards = new AppRewardedVideoAdsRewards();
			RewardedVideoAdsRewardsManagerFactory.SetRewardedVideoAdsGemsRewardsManager(videoRewards);
			RewardedVideoAdsRewardsManagerFactory.SetRewardedVideoAdsItemRewardsManager(videoRewards);
			new GameObject("AppTimedOrderSetManager").AddComponent<AppTimedOrderSetManager>();
			StandIn.RegisterAsset(AppTimedOrderSetBehaviour.kAnimatorStateMachineName, TimedOrderSetStateMachine());
			ViewPrefabs.Register("BoardwalkLockedDialog", typeof(ReusableDialog), typeof(TimedOrderSetLockedView));
			ViewPrefabs.Register("BoardwalkUnlockedDialog", typeof(Dialog), typeof(TimedOrderSetRepairView));
			ViewPrefabs.Register(ProgressBarViewController.kPrefabName, typeof(RectTransform), typeof(ProgressBarView));
			ViewPrefabs.Register("FloatingText", typeof(RectTransform), typeof(FloatingTextView));
		}

		/// <summary>
		/// The quest, timed order set, reward, city hall, notice and tutorial screens: the models
		/// they read, the quest tracker, rewards flying to the HUD, the mastered businesses' crates,
		/// and the screens' prefabs (blank art; collection views on the objects their views sit
		/// on). The quest screens follow the quests once logged in, until the loader goes.
		/// </summary>
		private void CreateScreens()
		{
			AddModel(new AppCraftList(), "Crafts", CacheDataType.System);
			AddModel(new DisplayNoticeList(), "DisplayNotices", CacheDataType.User);
			AddModel(new TutorialList(), "Tutorials", CacheDataType.System);
			AddModel(new UserTutorialProgressList(), "TutorialProgress", CacheDataType.User);
			S8Logger.Instance.RegisterTracker(QuestTracker.CAT_QUEST, new QuestTracker());
			FlyingUIObjectConfigFactoryManager.SetFactory(new FlyingUIObjectConfigFactory());
			FlyingUIObjectTargetFactoryManager.SetFactory(new AppFlyingUIObjectTargetFactory());
			if (!_masteryRewardsRegistered)
			{
				BusinessCellBehaviour.BusinessMastered += BusinessMasteryLootDrops.PresentMasteryRewards;
				_masteryRewardsRegistered = true;
			}

			GameObject questDialog = ViewPrefabs.Register("QuestDialog", typeof(ReusableDialog), typeof(QuestView));
			questDialog.transform.Find("_listCollectionView").gameObject.AddComponent<CollectionView>();
			questDialog.transform.Find("_taskCollectionView").gameObject.AddComponent<CollectionView>();
			ViewPrefabs.Register("QuestItemCell", typeof(RectTransform), typeof(QuestListItemView));
			ViewPrefabs.Register("QuestTaskCell", typeof(RectTransform), typeof(QuestTaskItemView));
			ViewPrefabs.Register("QuestRewardView", typeof(RectTransform), typeof(RewardView));
			ViewPrefabs.Register("QuestIntroDialog", typeof(ReusableDialog), typeof(QuestIntroView));
			ViewPrefabs.Register("QuestConversationDialog", typeof(ReusableDialog), typeof(QuestConversationView))
				.transform.Find("_animator").GetComponent<Animator>().runtimeAnimatorController = TriggeredStates("QuestConversation", "LeftTalking", "RightTalking");
			GameObject questComplete = ViewPrefabs.Register("QuestCompleteSlider", typeof(ReusableView), typeof(QuestCompleteView));
			questComplete.transform.Find("_collectionView").gameObject.AddComponent<CollectionView>();
			SetSerializedField(questComplete.GetComponent<QuestCompleteView>(), "_dismissDelay", 3f);
			ViewPrefabs.Register("QuestCompleteSliderRewardElement", typeof(RectTransform), typeof(RewardView));

			GameObject boardwalk = ViewPrefabs.Register("BoardwalkDialog", typeof(Dialog), typeof(TimedOrderSetView));
			boardwalk.transform.Find("_orderCollectionView").gameObject.AddComponent<CollectionView>();
			boardwalk.transform.Find("_cooldownCollectionView").gameObject.AddComponent<CollectionView>();
			ViewPrefabs.Register("BoardwalkOrderCell", typeof(RectTransform), typeof(TimedOrderSetItemView));
			ViewPrefabs.Register("BoardwalkCooldownCell", typeof(RectTransform), typeof(TimedOrderSetCooldownItemView));
			ViewPrefabs.Register("BoardwalkDeleteConfirmDialog", typeof(ReusableDialog), typeof(TimedOrderSetRefreshConfirmView));
			ViewPrefabs.Register("BoardwalkReminderSlider", typeof(Popup), typeof(TimedOrderSetReminderView));
			ViewPrefabs.Register("BoardwalkOrderCompleteDialog", typeof(Dialog));
			GameObject rewardInfo = ViewPrefabs.Register("BoardwalkRewardInfoDialog", typeof(ReusableDialog), typeof(TimedOrderSetRewardInfoView), typeof(TimedOrderSetRewardInfoDebugView));
			SetSerializedField(rewardInfo.GetComponent<TimedOrderSetRewardInfoView>(), "_quantityLabels", new[] { "Tier1", "Tier2" }.Select(tier => AddPrefabChild(rewardInfo, tier + "Label").AddComponent<FontController>()).ToArray());
			SetSerializedField(rewardInfo.GetComponent<TimedOrderSetRewardInfoView>(), "_nodes", new[] { AddPrefabChild(rewardInfo, "Tier1Node"), AddPrefabChild(rewardInfo, "Tier2Node") });
			SetSerializedField(ViewPrefabs.Register("BoardwalkRewardDialog", typeof(Dialog), typeof(TimedOrderSetRewardView)).GetComponent<TimedOrderSetRewardView>(), "_balloonColors", new[] { Color.red, Color.green, Color.white });
			ViewPrefabs.Register("BoardwalkRewardCell", typeof(RectTransform), typeof(TimedOrderSetRewardItemView))
				.transform.Find("_adapter").GetComponent<Animator>().runtimeAnimatorController = TriggeredStates("BoardwalkRewardCell", "Open", "OpenEmpty");
			ViewPrefabs.Register("HUDFlyingObject", typeof(RectTransform));

			ViewPrefabs.Register("MasteredBusinessRewardDialog", typeof(Dialog), typeof(MasteredBusinessRewardView), typeof(PermitTutorialTrigger));
			ViewPrefabs.Register(MysteryBoxRewardCellViewController.kMysteryBoxRewardCellPrefabName, typeof(RectTransform), typeof(MysteryBoxRewardCellView));
			ViewPrefabs.Register("MessageDialog", typeof(Dialog), typeof(MessageView));
			ViewPrefabs.Register("CityHallDialog", typeof(Dialog), typeof(CityHallView));
			ViewPrefabs.Register("CityHallTooltip", typeof(Tooltip), typeof(CityHallInfoTooltipView));
			ViewPrefabs.Register("RawGoodsTooltip", typeof(Tooltip), typeof(RawGoodsTooltipView));
			ViewPrefabs.Register("CityHallLevelUpDialog", typeof(Dialog), typeof(CityHallLevelUpView));
			ViewPrefabs.Register("CityHallLevelUpItemCell", typeof(RectTransform), typeof(CityHallLevelUpItemView));
			ViewPrefabs.Register("GiftNoticeDialog", typeof(Dialog), typeof(AppDynamicSingleGiftNoticeView));
			ViewPrefabs.Register("WorldEventNoticeDialog", typeof(Dialog), typeof(AppDynamicWorldEventNoticeView));
			ViewPrefabs.Register(TutorialManager.kSpeechBubblePrefabName, typeof(RectTransform), typeof(TutorialGuideSpeechBubbleView));
			ViewPrefabs.Register(PointingArrowViewController.kPrefabName, typeof(RectTransform), typeof(PointingArrowView));
		}

		/// <summary>
		/// An animator with a state for each trigger, entered by it from any state; entering one is
		/// relayed to the object's AnimatorStateMachineAdapter.
		/// </summary>
		private static RuntimeAnimatorController TriggeredStates(string name, params string[] triggers)
		{
			var controller = new RuntimeAnimatorController(name);
			controller.AddState("Idle", 1f);
			foreach (string trigger in triggers)
			{
				controller.AddParameter(trigger, AnimatorControllerParameterType.Trigger);
				controller.AddState(trigger, 1f, ScriptableObject.CreateInstance<StateEnterEventRelayStateMachineBehaviour>());
				controller.AddAnyStateTransition(trigger).When(trigger, RuntimeAnimatorController.ConditionMode.If);
			}
			return controller;
		}

		/// <summary>
		/// The timed order set building's animator: one state for each
		/// AppTimedOrderSetBehaviour.TimedOrderSetState, entered when the "State" parameter has its
		/// value; the states with items to deliver show a bubble.
		/// </summary>
		private static RuntimeAnimatorController TimedOrderSetStateMachine()
		{
			var controller = new RuntimeAnimatorController(AppTimedOrderSetBehaviour.kAnimatorStateMachineName);
			controller.AddParameter(AppTimedOrderSetBehaviour.kStateParameterName, AnimatorControllerParameterType.Int);
			AddTimedOrderSetState<AppTimedOrderSetLoadingStateBehaviour>(controller, AppTimedOrderSetBehaviour.TimedOrderSetState.Loading, null);
			AddTimedOrderSetState<AppTimedOrderSetLockedStateBehaviour>(controller, AppTimedOrderSetBehaviour.TimedOrderSetState.Locked, null);
			AddTimedOrderSetState<AppTimedOrderSetIsUnderConstructionStateBehaviour>(controller, AppTimedOrderSetBehaviour.TimedOrderSetState.IsUnderConstruction, null);
			AddTimedOrderSetState<AppTimedOrderSetReadyStateBehaviour>(controller, AppTimedOrderSetBehaviour.TimedOrderSetState.Ready, null);
			AddTimedOrderSetState<AppTimedOrderSetReadyToDeliverStateBehaviour>(controller, AppTimedOrderSetBehaviour.TimedOrderSetState.ReadyToDeliver, "ReadyToDeliver");
			AddTimedOrderSetState<AppTimedOrderSetReadyToDeliverPartialStateBehaviour>(controller, AppTimedOrderSetBehaviour.TimedOrderSetState.ReadyToDeliverPartial, "ReadyToDeliverPartial");
			AddTimedOrderSetState<AppTimedOrderSetOnCooldownStateBehaviour>(controller, AppTimedOrderSetBehaviour.TimedOrderSetState.OnCooldown, null);
			return controller;
		}

		private static void AddTimedOrderSetState<T>(RuntimeAnimatorController controller, AppTimedOrderSetBehaviour.TimedOrderSetState state, string ctaStateName) where T : AppTimedOrderSetStateMachineBehaviour
		{
			T behaviour = ScriptableObject.CreateInstance<T>();
			behaviour.ctaStateName = ctaStateName;
			controller.AddState(state.ToString(), 1f, behaviour);
			controller.AddAnyStateTransition(state.ToString()).When(AppTimedOrderSetBehaviour.kStateParameterName, RuntimeAnimatorController.ConditionMode.Equal, (int)state);
		}

		/// <summary>
		/// The HUD's animator: one state for each HUDStack state, entered by the trigger of its
		/// name, also when it is the state shown (the trigger is used up).
		/// </summary>
		private static RuntimeAnimatorController HUDStateMachine()
		{
			var controller = new RuntimeAnimatorController("HUDStateMachine");
			foreach (HUDStack.StateBase state in HUDStack.State.AllStates.Cast<HUDStack.StateBase>().Concat(HUDStack.WorldEventState.AllStates))
			{
				controller.AddParameter(state.ToString(), AnimatorControllerParameterType.Trigger);
				controller.AddState(state.ToString(), 1f);
				controller.AddAnyStateTransition(state.ToString()).When(state.ToString(), RuntimeAnimatorController.ConditionMode.If).CanTransitionToSelf();
			}
			return controller;
		}

		/// <summary>
		/// The city hall's animator: one state for each CityHallCellBehaviour.CityHallState, entered
		/// when the "State" parameter has its value.
		/// </summary>
		private static RuntimeAnimatorController CityHallStateMachine()
		{
			var controller = new RuntimeAnimatorController(CityHallCellBehaviour.kAnimatorStateMachineName);
			controller.AddParameter(CityHallCellBehaviour.kStateParameterName, AnimatorControllerParameterType.Int);
			controller.AddState("Idle", 1f, ScriptableObject.CreateInstance<CityHallIdleStateMachineBehaviour>());
			controller.AddState("ReadyToCollect", 1f, ScriptableObject.CreateInstance<CityHallReadyToCollectStateMachineBehaviour>());
			controller.AddState("UpgradeReady", 1f, ScriptableObject.CreateInstance<CityHallUpgradeReadyStateMachineBehaviour>());
			controller.AddState("UpgradeComplete", 1f, ScriptableObject.CreateInstance<CityHallUpgradeCompleteStateMachineBehaviour>());
			foreach (CityHallCellBehaviour.CityHallState state in Enum.GetValues(typeof(CityHallCellBehaviour.CityHallState)))
			{
				controller.AddAnyStateTransition(state.ToString()).When(CityHallCellBehaviour.kStateParameterName, RuntimeAnimatorController.ConditionMode.Equal, (int)state);
			}
			return controller;
		}

		/// <summary>
		/// The trading post's animator: locked, else ready to collect, else idle.
		/// </summary>
		private static RuntimeAnimatorController TradingStateMachine()
		{
			var controller = new RuntimeAnimatorController("TradingStateMachine");
			controller.AddParameter("Locked", AnimatorControllerParameterType.Bool);
			controller.AddParameter("ReadyToCollect", AnimatorControllerParameterType.Bool);
			controller.AddState("Idle", 1f, ScriptableObject.CreateInstance<TradingIdleStateMachineBehaviour>());
			controller.AddState("Locked", 1f, ScriptableObject.CreateInstance<TradingLockedStateMachineBehaviour>());
			controller.AddState("ReadyToCollect", 1f, ScriptableObject.CreateInstance<TradingReadyToCollectStateMachineBehaviour>());
			controller.AddAnyStateTransition("Locked").When("Locked", RuntimeAnimatorController.ConditionMode.If);
			controller.AddAnyStateTransition("ReadyToCollect").When("Locked", RuntimeAnimatorController.ConditionMode.IfNot).When("ReadyToCollect", RuntimeAnimatorController.ConditionMode.If);
			controller.AddAnyStateTransition("Idle").When("Locked", RuntimeAnimatorController.ConditionMode.IfNot).When("ReadyToCollect", RuntimeAnimatorController.ConditionMode.IfNot);
			return controller;
		}

		/// <summary>
		/// A building cell's animator: it waits for the art, shows the building while the timer runs
		/// and is built once it has run out. It holds the boardwalk's "State" too, which its
		/// behaviour still sets in the frame its repair starts building.
		/// </summary>
		private static RuntimeAnimatorController BuildingStateMachine()
		{
			var controller = new RuntimeAnimatorController("CellBuildingStateMachine");
			controller.AddParameter("BuildingLoadDone", AnimatorControllerParameterType.Bool);
			controller.AddParameter("BuildingTimerFinished", AnimatorControllerParameterType.Bool);
			controller.AddParameter(AppTimedOrderSetBehaviour.kStateParameterName, AnimatorControllerParameterType.Int);
			controller.AddState("Loading", 1f);
			controller.AddState("Building", 1f, ScriptableObject.CreateInstance<CellBuildingTimerStateBehaviour>());
			controller.AddState("Built", 1f);
			controller.AddTransition("Loading", "Built").When("BuildingLoadDone", RuntimeAnimatorController.ConditionMode.If).When("BuildingTimerFinished", RuntimeAnimatorController.ConditionMode.If);
			controller.AddTransition("Loading", "Building").When("BuildingLoadDone", RuntimeAnimatorController.ConditionMode.If).When("BuildingTimerFinished", RuntimeAnimatorController.ConditionMode.IfNot);
			controller.AddTransition("Building", "Built").When("BuildingTimerFinished", RuntimeAnimatorController.ConditionMode.If);
			return controller;
		}

		private static GameObject AddPrefabChild(GameObject prefab, string name)
		{
			GameObject child = StandIn.CreatePrefab(name);
			child.transform.SetParent(prefab.transform, false);
			return child;
		}

		/// <summary>
		/// Sets a private serialized field, as the scene's saved values do.
		/// </summary>
		private static void SetSerializedField(object component, string field, object value)
		{
			for (System.Type type = component.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (info != null)
				{
					info.SetValue(component, value);
					return;
				}
			}
		}

		private void HandleLoginSuccess(IAPIRequest request, ResponseMessage response)
		{
			_hud.Present();
			if (_questScreens == null)
			{
				_questScreens = QuestUIManager.Instance.Initialize();
			}
			Instantiate(Resources.Load<GameObject>("BundlePackButton")).name = "BundlePackButton";
			UnityEngine.Debug.Log(string.Format("Logged in: {0} coins, {1} gems, city hall level {2}, {3} cells on the board",
				UserInfo.Instance.Cash, UserInfo.Instance.FavorAmount, AppUserInfo.Instance.CityHallLevel, SharedBoard.Instance.Cells.Count));
		}
	}
}
