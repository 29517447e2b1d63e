using System;
using System.IO;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.API;
using Belsavel.Core.AppConstants;
using Belsavel.Core.GameContext;
using Belsavel.Core.Initialization;
using Belsavel.Core.Protobuf;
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

		private void Awake()
		{
			ProtobufMessage.Model = S8ProtobufTypeModel.Instance;
			AddModel(new UserInfo(), "UserInfo", CacheDataType.User);
			AddModel(new AppUserInfo(), "UserInfo", CacheDataType.User);
			AddModel(new SharedBoard(), "Board", CacheDataType.User);
			AddModel(new AppVersions(), "AppVersions", CacheDataType.System);
			AddModel(new SharedConstants(), "AppConstants", CacheDataType.System);
			// SharedConstants reads AppConstants through an interface and AssetManager takes
			// AssetManifest from the update, so these two name the message classes to read them as.
			AddModel(new GameContextModel<AppConstantsMessage>(), "AppConstants", CacheDataType.System);
			AddModel(new GameContextModel<AssetMetaInfoDictionaryMessage>(), "AssetManifest", CacheDataType.System);

			new GameObject("DeviceOrientationEventManager").AddComponent<DeviceOrientationEventManager>();
			AppConfig.Instance.Environment = BuildEnvironment.LOCAL_DEBUG;
			AppConfig.Instance.ContentVersion = "1";
			DownloadManager.Instance.BaseUrl = Path.Combine(ContentFolder, DeviceUtils.Instance.OSName);
			new GameObject("CleanClientAssetBundleCache").AddComponent<CleanClientAssetBundleCache>();
			StandIn.RegisterAsset("AssetBundleManifest", MakeAssetBundleManifest());
			new GameObject("AssetManager").AddComponent<AssetManager>();
			AssetRegistry.Instance.Initialize();
			LoginController.OnLoginSuccess += HandleLoginSuccess;
		}

		private void Start()
		{
			Singleton<LoginController>.Instance.Login();
		}

		private void OnDestroy()
		{
			LoginController.OnLoginSuccess -= HandleLoginSuccess;
		}

		private static void AddModel<TMsg>(GameContextModel<TMsg> model, string propertyName, CacheDataType cacheType) where TMsg : class
		{
			model.PropertyName = propertyName;
			model.CacheType = cacheType;
			model.InitGameContextModel(Singleton<GameContextController>.Instance);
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

		private void HandleLoginSuccess(IAPIRequest request, ResponseMessage response)
		{
			UnityEngine.Debug.Log(string.Format("Logged in: {0} coins, {1} gems, city hall level {2}, {3} cells on the board",
				UserInfo.Instance.Cash, UserInfo.Instance.FavorAmount, AppUserInfo.Instance.CityHallLevel, SharedBoard.Instance.Cells.Count));
		}
	}
}
