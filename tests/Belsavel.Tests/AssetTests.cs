/*
 * Tests of the asset pipeline, each checked through its visible effects: how DownloadManager
 * queues downloads, pauses them and cancels them; how the location manifest is merged from server,
 * client and streaming entries; and how a new content version wipes the bundle cache. It also
 * covers how AssetManager delays, cancels and unloads asset loads, and how the shared constants
 * set frame rate, vsync, anti-aliasing and tiered asset names. Most tests start the game through
 * StartTests and advance time with StandIn.RunFrames. The helpers at the end build the server
 * messages and manifest dictionaries that the tests feed in.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.AppConstants;
using Belsavel.Core.Initialization;
using Belsavel.Core.Protobuf;
using Belsavel.Game;
using Belsavel.Protobuf;
using Belsavel.Stubs;
using UnityEngine;
using Xunit;

namespace Belsavel.Tests
{
    public class AssetTests
    {
        /// <summary>
        /// One hash serves as both the manifest's hash for "items" and the hash that downloads are
        /// recorded under, so every IsAssetBundleDownloaded check compares against this same value.
        /// </summary>
        private static readonly Hash128 ItemsHash = Hash128.Parse("5d41402abc4b2a76b9719d911017c592");

        /// <summary>
        /// xUnit creates a new instance for every test, so ResetScene runs before each one and no
        /// test inherits the scene left by another.
        /// </summary>
        public AssetTests()
        {
            StartTests.ResetScene();
        }

        [Fact]
        public void DownloadsRunTwoAtOnceFromTheServerAndFiftyFromFilesAndPause()
        {
            StartTests.StartGame();
            var manager = DownloadManager.Instance;
            string sharedFile = "file://" + Path.Combine(manager.BaseUrl, "shared");
            manager.PauseDownloading();
            var fromServer = Enumerable.Range(0, 3).Select(i => manager.DownloadAsset<byte[]>("items")).ToList();
            var fromFiles = Enumerable.Range(0, 51).Select(i => manager.DownloadAsset<byte[]>(sharedFile, false)).ToList();
            var bundle = manager.DownloadAssetBundle("items", ItemsHash);
            var missing = manager.DownloadAsset<byte[]>("missing.png");
            StandIn.RunFrames(1);
            // A frame passes but the pause holds every queued request.
            Assert.DoesNotContain(fromServer.Concat(fromFiles), request => request.IsFinished);

            manager.ResumeDownloading();
            Assert.Equal(2, fromServer.Count(request => request.IsFinished));
            Assert.Equal(50, fromFiles.Count(request => request.IsFinished));
            // The extra frames let the requests still waiting in each queue start and finish.
            StandIn.RunFrames(3);

            // All 54 requests return data, including the 51 repeats of the same file.
            Assert.All(fromServer.Concat(fromFiles), request => Assert.NotEmpty(request.DownloadAsset));
            // The bundle's name is the last segment of its URL.
            Assert.Equal("items", bundle.DownloadAsset.name);
            Assert.True(manager.IsAssetBundleDownloaded("items", ItemsHash));
            // The error text starts with the requested name and a newline, followed by the
            // loader's own message.
            Assert.Contains("missing.png\nCouldn't open file", missing.Error);
            Assert.Null(missing.DownloadAsset);
        }

        [Fact]
        public void TheManifestMergesServerClientAndStreamingEntriesByMd5()
        {
            var bundles = new AssetBundleManifest();
            bundles.AddBundle("items", ItemsHash, "shared");
            var manifest = AssetManifestFactory.MakeAssetManifest(bundles);
            manifest.UpdateLocationManifest(
                Manifest(Meta("a", "items", "server/items", 1), Meta("b", "ui", "server/ui", 2), Meta("c", "fx", "server/fx", 3)),
                Manifest(Meta("a", "items", "client/items", 9)),
                Manifest(Meta("b", "ui", "StreamingAssets:/ui", 2), Meta("c", "fx", "StreamingAssets:/fx", 4), Meta("d", "music", "StreamingAssets:/music", 5)));

            // Locations written as "StreamingAssets:/x" are expected as streamingAssetsPath +
            // "/Android/x".
            string streaming = Application.streamingAssetsPath + "/Android";
            // "items" has client md5 9 against server md5 1 and no streaming entry, yet the client
            // location wins while a streaming manifest is given. Compare with the next test, where
            // it is not.
            Assert.Equal("client/items", manifest.AssetBundleLocationForAssetBundleName("items"));
            // "ui" has streaming md5 2, which matches the server's 2, so the streaming copy is
            // used.
            Assert.Equal(streaming + "/ui", manifest.AssetBundleLocationForAssetBundleName("ui"));
            // "fx" has streaming md5 4, which differs from the server's 3, so the server location
            // stays.
            Assert.Equal("server/fx", manifest.AssetBundleLocationForAssetBundleName("fx"));
            // "music" appears only in the streaming manifest and still gets its location.
            Assert.Equal(streaming + "/music", manifest.AssetBundleLocationForAssetBundleName("music"));
            Assert.Equal("ui", manifest.AssetMetaInfoForAssetKey("b").bundleName);
            // Dependencies and hash come from the AssetBundleManifest passed to the factory, not
            // from the location entries.
            Assert.Equal(new[] { "shared" }, manifest.AssetBundleDependencies("items"));
            Assert.Equal(ItemsHash, manifest.AssetBundleHash("items"));
        }

        [Fact]
        public void WithoutStreamingAssetsAClientEntryNeedsTheServersMd5()
        {
            var noMd5 = Meta("c", "fx", "client/fx", 3);
            noMd5.md5 = null;
            // With no bundle manifest, "items" gets no dependencies and a default Hash128, as
            // asserted at the end.
            var manifest = AssetManifestFactory.MakeAssetManifest(null);
            manifest.UpdateLocationManifest(
                Manifest(Meta("a", "items", "server/items", 1), Meta("b", "ui", "server/ui", 2), Meta("c", "fx", "server/fx", 3)),
                Manifest(Meta("a", "items", "client/items", 1), Meta("b", "ui", "client/ui", 7), noMd5, Meta("e", "extra", "client/extra", 0)),
                new Dictionary<string, AssetMetaInfoMessage>());

            // Client md5 1 equals the server's 1, so the client location is used.
            Assert.Equal("client/items", manifest.AssetBundleLocationForAssetBundleName("items"));
            // Client md5 7 differs from the server's 2, so the server location wins.
            Assert.Equal("server/ui", manifest.AssetBundleLocationForAssetBundleName("ui"));
            // A client entry with a null md5 cannot match, so the server location is kept.
            Assert.Equal("server/fx", manifest.AssetBundleLocationForAssetBundleName("fx"));
            // An entry that is only in the client manifest keeps its client location.
            Assert.Equal("client/extra", manifest.AssetBundleLocationForAssetBundleName("extra"));
            Assert.Empty(manifest.AssetBundleDependencies("items"));
            Assert.Equal(new Hash128(), manifest.AssetBundleHash("items"));
        }

        [Fact]
        public void ANewContentVersionWipesTheBundleCacheOnceAndIsSaved()
        {
            StartTests.StartGame();
            var manager = DownloadManager.Instance;
            // Saved so the wipe can be shown to leave the disk-space setting as it was.
            long diskSpace = Caching.maximumAvailableDiskSpace;
            manager.DownloadAssetBundle("items", ItemsHash);
            Assert.True(manager.IsAssetBundleDownloaded("items", ItemsHash));

            // With a content version different from the saved one, one cleaner run forgets the
            // downloaded bundle and saves "2" as previousContentVersion.
            AppConfig.Instance.ContentVersion = "2";
            new GameObject("Next launch").AddComponent<CleanClientAssetBundleCache>();
            StandIn.RunFrames(1);
            Assert.False(manager.IsAssetBundleDownloaded("items", ItemsHash));
            Assert.Equal(diskSpace, Caching.maximumAvailableDiskSpace);
            var saved = new ProtobufCache<CleanClientAssetBundleCacheCacheMessage>(CleanClientAssetBundleCache.CachePath).ReadFromCache();
            Assert.Equal("2", saved.previousContentVersion);

            // A second run under the same saved version leaves the freshly downloaded bundle in
            // place, so the wipe happens only when the version changes.
            manager.DownloadAssetBundle("items", ItemsHash);
            new GameObject("Launch after").AddComponent<CleanClientAssetBundleCache>();
            StandIn.RunFrames(1);
            Assert.True(manager.IsAssetBundleDownloaded("items", ItemsHash));
        }

        [Fact]
        public void LoadsWaitForTheManifestAndForTheirBundle()
        {
            // Only the loader is started here, so the first loads are issued before the manifest
            // is ready and come back as delayed requests.
            new GameObject("GameLoader").AddComponent<GameLoader>();
            StandIn.RegisterAsset("item_1", StandIn.CreatePrefab("item_1"));
            var early = Assert.IsType<DelayedAssetLoadRequest>(AssetManager.Instance.LoadAsset("item_1.prefab"));
            var canceled = Assert.IsType<DelayedAssetLoadRequest>(AssetManager.Instance.LoadAsset("item_1.prefab"));
            // A request canceled before its delayed load starts finishes with no inner request and
            // a fixed error message.
            canceled.CancelRequest();
            StandIn.RunFrames(3);

            Assert.Null(early.Error);
            Assert.Equal("item_1", early.Asset<GameObject>().name);
            Assert.True(canceled.IsFinished);
            Assert.Null(canceled.DelayedLoadRequest);
            Assert.Equal("Error: Canceled before delayed load request started", canceled.Error);

            // Unloading a loaded asset reports true.
            Assert.True(AssetManager.Instance.UnloadAsset("item_1.prefab"));
            // The board's art comes from the same bundle, which goes once none of its assets is left.
            foreach (string asset in DataReader.Read<AssetMetaInfoDictionaryMessage>(Path.Combine(GameServer.DataFolder, "models", "AssetManifest.json")).data.Keys)
            {
                AssetManager.Instance.UnloadAsset(asset);
            }
            // With downloads paused, a fresh load of item_1 stays unfinished. This shows the
            // bundle was released and has to be downloaded again; once resumed, the load
            // completes.
            DownloadManager.Instance.PauseDownloading();
            var request = AssetManager.Instance.LoadAsset("item_1.prefab");
            StandIn.RunFrames(2);
            Assert.False(request.IsFinished);
            DownloadManager.Instance.ResumeDownloading();
            StandIn.RunFrames(2);
            Assert.NotNull(request.Asset<GameObject>());
        }

        [Fact]
        public void WaitingForABundleLastsWhileItOrADependencyIsPending()
        {
            // The values are unused; only the keys count as pending. The wait keeps reading this
            // same dictionary, so later removals change its answer.
            var pending = new Dictionary<string, DownloadRequest<AssetBundle>> { { "items", null }, { "shared", null } };
            var wait = new WaitUntilAssetBundleLoadersProcessed("items", new[] { "shared" }, pending);
            pending.Remove("items");
            // "items" is gone, but its dependency "shared" is still pending.
            Assert.True(wait.keepWaiting);
            pending.Remove("shared");
            Assert.False(wait.keepWaiting);
        }

        [Fact]
        public void TheArtOfABuildingWhoseCopiesAreAllStoredIsUnloadedWhilePrefabGCIsOn()
        {
            StartTests.StartBoard();
            Assert.Equal("items", AssetManager.Instance.AssetLoaderNameFromAssetKey("item_20.prefab"));

            // Storing cell 3 and running thirty frames drops item_20.prefab's loader entry while
            // item_10.prefab still maps to "items", so the bundle itself stays loaded.
            StartTests.EditedInMarket(CellRegistry.Instance.GetCellById(3)).OnStoreButtonPressed();
            StandIn.RunFrames(30);

            Assert.Null(AssetManager.Instance.AssetLoaderNameFromAssetKey("item_20.prefab"));
            Assert.Equal("items", AssetManager.Instance.AssetLoaderNameFromAssetKey("item_10.prefab"));
        }

        [Fact]
        public void PrefabsStayLoadedWhenTheServerTurnsPrefabGCOff()
        {
            StartTests.StartBoard();
            // The feature list holds only "Other". After it arrives, selling cell 5 leaves
            // item_40.prefab mapped to its loader.
            StartTests.ServerSends("AppVersions", new AppVersionsMessage { supportedFeatures = new[] { "Other" } });
            StartTests.EditedInMarket(CellRegistry.Instance.GetCellById(5)).OnSellButtonPressed();
            StandIn.RunFrames(30);
            Assert.Equal("items", AssetManager.Instance.AssetLoaderNameFromAssetKey("item_40.prefab"));
        }

        [Fact]
        public void FrameRateVSyncAntiAliasingAndTierFollowTheSharedConstants()
        {
            StartTests.StartGame();
            // With frame rate 0, the Low tier gives 30 fps and no vsync. Its tiered-asset pair
            // redirects item_1.prefab to item_1_low.prefab, which the manifest lacks, hence the
            // error.
            StartTests.ServerSends("AppConstants", Constants(0, AssetQuality.Low, 4, "item_1.prefab", "item_1_low.prefab"));
            Assert.Equal(30, Application.targetFrameRate);
            Assert.Equal(0, QualitySettings.vSyncCount);
            Assert.Equal(4, QualitySettings.antiAliasing);
            Assert.Equal("The asset manifest has no asset item_1_low.prefab", AssetManager.Instance.LoadAsset("item_1.prefab").Error);

            // With frame rate 0, the High tier gives 60 fps with vsync 1.
            StartTests.ServerSends("AppConstants", Constants(0, AssetQuality.High, 2));
            Assert.Equal(60, Application.targetFrameRate);
            Assert.Equal(1, QualitySettings.vSyncCount);

            // An explicit 45 overrides the tier's rate and turns vsync off.
            StartTests.ServerSends("AppConstants", Constants(45, AssetQuality.High, 2));
            Assert.Equal(45, Application.targetFrameRate);
            Assert.Equal(0, QualitySettings.vSyncCount);
        }

        [Fact]
        public void AnUnknownTierKeepsThePreviousOne()
        {
            StartTests.StartGame();
            StartTests.ServerSends("AppConstants", Constants(0, AssetQuality.Medium, 0));
            // Tier 7 is not a defined AssetQuality, so the 30 fps set for Medium remains.
            StartTests.ServerSends("AppConstants", Constants(0, (AssetQuality)7, 0));
            Assert.Equal(30, Application.targetFrameRate);
        }

        [Fact]
        public void ClosingTheDownloadManagerCancelsItsQueuedDownloads()
        {
            StartTests.StartGame();
            DownloadManager.Instance.PauseDownloading();
            var request = DownloadManager.Instance.DownloadAsset<byte[]>("items");
            // Destroy takes effect once the frame runs, and the queued request then ends as
            // canceled.
            Object.Destroy(DownloadManager.Instance.gameObject);
            StandIn.RunFrames(1);
            Assert.True(request.IsFinished);
            Assert.Equal("This request was canceled", request.Error);
        }

        /// <summary>
        /// tieredAssetNames is read in pairs (original name, then replacement); an odd count makes
        /// the last pair index past the end and throw.
        /// </summary>
        private static AppConstantsMessage Constants(int frameRate, AssetQuality tier, int antiAliasing, params string[] tieredAssetNames)
        {
            var constants = new SharedConstantsMessage { targetFrameRate = frameRate, deviceTier = (int)tier, antiAliasing = antiAliasing, qualityTieredAssets = new StringToStringDictionaryMessage() };
            for (int i = 0; i < tieredAssetNames.Length; i += 2)
            {
                constants.qualityTieredAssets.data[tieredAssetNames[i]] = tieredAssetNames[i + 1];
            }
            return new AppConstantsMessage { sharedConstants = constants };
        }

        /// <summary>
        /// The md5 is a single byte, so the tests can compare entries by one number.
        /// </summary>
        private static AssetMetaInfoMessage Meta(string assetName, string bundleName, string bundleLocation, byte md5)
        {
            return new AssetMetaInfoMessage { assetName = assetName, bundleName = bundleName, bundleLocation = bundleLocation, md5 = new[] { md5 } };
        }

        /// <summary>
        /// Entries are keyed by assetName; two entries with the same name make ToDictionary throw
        /// ArgumentException.
        /// </summary>
        private static Dictionary<string, AssetMetaInfoMessage> Manifest(params AssetMetaInfoMessage[] entries)
        {
            return entries.ToDictionary(entry => entry.assetName);
        }
    }
}
