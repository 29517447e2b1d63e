// Stand-in for the Unity engine (UnityEngine.dll): only the members the game's files call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Fetches a URL: "file://" URLs and plain paths are read from disk at once; http(s) URLs are
    /// fetched in the background with HttpClient. Yield it in a coroutine to wait until it is done.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient client = new HttpClient();

        private readonly string urlValue;
        private readonly object gate = new object();
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private byte[] data;
        private string errorValue;
        private volatile bool done;
        private long received;
        private long total;
        private AssetBundle bundle;
        private string cacheUrl;
        private Hash128 cacheHash;

        /// <summary>Starts fetching the URL.</summary>
        public WWW(string url)
        {
            urlValue = url;
            Begin();
        }

        private WWW(string url, Hash128 hash)
        {
            urlValue = url;
            cacheUrl = url;
            cacheHash = hash;
            Begin();
        }

        /// <summary>Fetches an asset bundle and records it in <see cref="Caching"/> under the version.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url, Caching.VersionHash(version));
        }

        /// <summary>Fetches an asset bundle and records it in <see cref="Caching"/> under the hash.</summary>
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash)
        {
            return new WWW(url, hash);
        }

        private void Begin()
        {
            string u = urlValue ?? "";
            if (u.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || u.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                Task.Run(() => FetchAsync(u));
                return;
            }
            string path = u.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(u.Substring(7)) : u;
            try
            {
                byte[] bytes = File.ReadAllBytes(path);
                Complete(bytes, null, bytes.LongLength);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                Complete(null, "Couldn't open file " + path, 0);
            }
        }

        private async Task FetchAsync(string u)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(u, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
                {
                    total = response.Content.Headers.ContentLength ?? 0;
                    using (Stream stream = await response.Content.ReadAsStreamAsync(cancel.Token))
                    using (MemoryStream buffer = new MemoryStream())
                    {
                        byte[] chunk = new byte[81920];
                        int n;
                        while ((n = await stream.ReadAsync(chunk, 0, chunk.Length, cancel.Token)) > 0)
                        {
                            buffer.Write(chunk, 0, n);
                            Interlocked.Add(ref received, n);
                        }
                        string error = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
                        Complete(buffer.ToArray(), error, buffer.Length);
                    }
                }
            }
            catch (Exception e)
            {
                Complete(null, e is OperationCanceledException ? "Aborted" : e.Message, 0);
            }
        }

        private void Complete(byte[] bytes, string error, long length)
        {
            lock (gate)
            {
                data = bytes;
                errorValue = error;
                received = length;
                if (error == null && cacheUrl != null)
                {
                    Caching.Record(cacheUrl, cacheHash);
                }
                done = true;
            }
        }

        /// <summary>The URL being fetched.</summary>
        public string url
        {
            get { return urlValue; }
        }

        /// <summary>True once the fetch has finished, with or without an error.</summary>
        public bool isDone
        {
            get { return done; }
        }

        /// <summary>True while not done.</summary>
        public override bool keepWaiting
        {
            get { return !done; }
        }

        /// <summary>0..1; 1 when done.</summary>
        public float progress
        {
            get
            {
                if (done)
                {
                    return 1f;
                }
                long t = Interlocked.Read(ref total);
                return t > 0 ? Math.Min(1f, (float)Interlocked.Read(ref received) / t) : 0f;
            }
        }

        /// <summary>Bytes received so far.</summary>
        public int bytesDownloaded
        {
            get { return (int)Interlocked.Read(ref received); }
        }

        /// <summary>Null, or the reason the fetch failed (such as "404 Not Found" or "Couldn't open file ...").</summary>
        public string error
        {
            get
            {
                lock (gate)
                {
                    return errorValue;
                }
            }
        }

        /// <summary>The fetched bytes (empty until done).</summary>
        public byte[] bytes
        {
            get
            {
                lock (gate)
                {
                    return data ?? new byte[0];
                }
            }
        }

        /// <summary>The fetched bytes as an asset bundle named after the URL's last segment (null on error).</summary>
        public AssetBundle assetBundle
        {
            get
            {
                lock (gate)
                {
                    if (bundle == null && done && errorValue == null && data != null)
                    {
                        bundle = AssetBundle.FromBytes(data, Path.GetFileName((urlValue ?? "").Split('?')[0]));
                    }
                    return bundle;
                }
            }
        }

        /// <summary>The fetched bytes as a texture (a PNG's size is read from its header).</summary>
        public Texture2D textureNonReadable
        {
            get
            {
                lock (gate)
                {
                    return done && errorValue == null ? Texture2D.FromBytes(data) : null;
                }
            }
        }

        /// <summary>The fetched bytes as an audio clip (not playable here).</summary>
        public AudioClip audioClip
        {
            get
            {
                lock (gate)
                {
                    return done && errorValue == null ? new AudioClip { data = data, name = Path.GetFileNameWithoutExtension(urlValue ?? "") } : null;
                }
            }
        }

        /// <summary>Stops a running fetch and drops the data.</summary>
        public void Dispose()
        {
            cancel.Cancel();
            lock (gate)
            {
                data = null;
            }
        }
    }

    /// <summary>
    /// An asset bundle: here just its bytes and name. LoadAsset answers with the asset registered
    /// under that name through <see cref="StandIn.RegisterAsset"/> (no bundle contents are read).
    /// </summary>
    public class AssetBundle : Object
    {
        internal byte[] data;

        private AssetBundle()
        {
        }

        internal static AssetBundle FromBytes(byte[] bytes, string bundleName)
        {
            return new AssetBundle { data = bytes, name = bundleName };
        }

        /// <summary>The registered asset of that name (path with or without extension), or null.</summary>
        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        /// <summary>The registered asset of that name and type, or null.</summary>
        public Object LoadAsset(string name, Type type)
        {
            if (data == null || string.IsNullOrEmpty(name))
            {
                return null;
            }
            string extension = Path.GetExtension(name);
            return Resources.Load(name, type) ?? (extension.Length > 0 ? Resources.Load(name.Substring(0, name.Length - extension.Length), type) : null);
        }

        /// <summary>Typed form of <see cref="LoadAsset(string, Type)"/>.</summary>
        public T LoadAsset<T>(string name) where T : Object
        {
            return (T)LoadAsset(name, typeof(T));
        }

        /// <summary>Frees the bundle; later loads from it give null.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            data = null;
        }
    }

    /// <summary>The dependencies and hashes of a set of asset bundles.</summary>
    public class AssetBundleManifest : Object
    {
        private readonly Dictionary<string, string[]> dependencies = new Dictionary<string, string[]>();
        private readonly Dictionary<string, Hash128> hashes = new Dictionary<string, Hash128>();

        /// <summary>An empty manifest (stand-in: Unity reads it from the manifest bundle).</summary>
        public AssetBundleManifest()
        {
        }

        /// <summary>Adds a bundle with its hash and direct and indirect dependencies (stand-in).</summary>
        public void AddBundle(string assetBundleName, Hash128 hash, params string[] allDependencies)
        {
            hashes[assetBundleName] = hash;
            dependencies[assetBundleName] = allDependencies ?? new string[0];
        }

        /// <summary>Every bundle the named one depends on (empty when unknown).</summary>
        public string[] GetAllDependencies(string assetBundleName)
        {
            string[] result;
            return dependencies.TryGetValue(assetBundleName, out result) ? (string[])result.Clone() : new string[0];
        }

        /// <summary>The named bundle's hash (an invalid, all-zero hash when unknown).</summary>
        public Hash128 GetAssetBundleHash(string assetBundleName)
        {
            Hash128 result;
            return hashes.TryGetValue(assetBundleName, out result) ? result : new Hash128();
        }
    }

    /// <summary>
    /// Records which bundle versions LoadFromCacheOrDownload has fetched; nothing is stored on disk.
    /// As in Unity, a bundle is known by the file name of its URL (domain and path are dropped), and
    /// setting maximumAvailableDiskSpace to 0 empties the cache. The settings are plain state.
    /// </summary>
    public static class Caching
    {
        private const int DefaultExpirationDelay = 150 * 24 * 60 * 60;

        private static readonly object gate = new object();
        private static readonly HashSet<(string, Hash128)> cached = new HashSet<(string, Hash128)>();
        private static long maximumAvailableDiskSpaceValue = long.MaxValue;
        private static int expirationDelayValue = DefaultExpirationDelay;

        /// <summary>Always true: the cache needs no start-up here.</summary>
        public static bool ready
        {
            get { return true; }
        }

        /// <summary>Bytes the cache may use.</summary>
        public static long maximumAvailableDiskSpace
        {
            get { return maximumAvailableDiskSpaceValue; }
            set
            {
                maximumAvailableDiskSpaceValue = value;
                if (value <= 0)
                {
                    lock (gate)
                    {
                        cached.Clear();
                    }
                }
            }
        }

        /// <summary>Seconds an unused bundle is kept.</summary>
        public static int expirationDelay
        {
            get { return expirationDelayValue; }
            set { expirationDelayValue = value; }
        }

        /// <summary>True when LoadFromCacheOrDownload has fetched this URL with this hash.</summary>
        public static bool IsVersionCached(string url, Hash128 hash)
        {
            lock (gate)
            {
                return cached.Contains((BundleName(url), hash));
            }
        }

        /// <summary>True when LoadFromCacheOrDownload has fetched this URL with this version.</summary>
        public static bool IsVersionCached(string url, int version)
        {
            return IsVersionCached(url, VersionHash(version));
        }

        /// <summary>True when LoadFromCacheOrDownload has fetched this URL with this hash; no last-use time is kept here.</summary>
        public static bool MarkAsUsed(string url, Hash128 hash)
        {
            return IsVersionCached(url, hash);
        }

        internal static Hash128 VersionHash(int version)
        {
            return new Hash128(0, 0, 0, (uint)version);
        }

        internal static void Record(string url, Hash128 hash)
        {
            lock (gate)
            {
                cached.Add((BundleName(url), hash));
            }
        }

        private static string BundleName(string url)
        {
            return Path.GetFileName((url ?? "").Split('?')[0]);
        }

        internal static void Reset()
        {
            lock (gate)
            {
                cached.Clear();
            }
            maximumAvailableDiskSpaceValue = long.MaxValue;
            expirationDelayValue = DefaultExpirationDelay;
        }
    }

    /// <summary>A 128-bit hash, written as 32 hex digits.</summary>
    public struct Hash128 : IEquatable<Hash128>
    {
        private uint u0;
        private uint u1;
        private uint u2;
        private uint u3;

        public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3)
        {
            u0 = u32_0;
            u1 = u32_1;
            u2 = u32_2;
            u3 = u32_3;
        }

        /// <summary>Reads 32 hex digits (shorter input is padded with zeros; bad input gives the zero hash).</summary>
        public static Hash128 Parse(string hashString)
        {
            string s = (hashString ?? "").Trim().PadRight(32, '0');
            uint[] parts = new uint[4];
            for (int i = 0; i < 4; i++)
            {
                if (!uint.TryParse(s.Substring(i * 8, 8), System.Globalization.NumberStyles.HexNumber, null, out parts[i]))
                {
                    return new Hash128();
                }
            }
            return new Hash128(parts[0], parts[1], parts[2], parts[3]);
        }

        public override string ToString()
        {
            return u0.ToString("x8") + u1.ToString("x8") + u2.ToString("x8") + u3.ToString("x8");
        }

        public static bool operator ==(Hash128 a, Hash128 b)
        {
            return a.u0 == b.u0 && a.u1 == b.u1 && a.u2 == b.u2 && a.u3 == b.u3;
        }

        public static bool operator !=(Hash128 a, Hash128 b)
        {
            return !(a == b);
        }

        public bool Equals(Hash128 other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is Hash128 h && this == h;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(u0, u1, u2, u3);
        }
    }
}
