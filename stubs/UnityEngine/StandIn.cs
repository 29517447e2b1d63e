// Stand-in for the Unity engine (UnityEngine.dll): only the members the game's files call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// What Unity hides and a plain .NET host needs: running the player loop, resetting the engine,
    /// registering assets, and setting the device state a test wants. Not part of Unity's API.
    /// </summary>
    public static class StandIn
    {
        /// <summary>
        /// Runs count frames of the player loop. Each frame: pending Start calls; FixedUpdate, then
        /// coroutines waiting for WaitForFixedUpdate; Update; coroutines waiting on null,
        /// WaitForSeconds, a CustomYieldInstruction or another coroutine; Animator updates (state
        /// machine behaviours); LateUpdate; coroutines waiting for WaitForEndOfFrame; deferred
        /// Destroy calls; then Time.time advances by Time.deltaTime.
        /// </summary>
        public static void RunFrames(int count)
        {
            if (Scene.inFrame)
            {
                throw new InvalidOperationException("RunFrames cannot be called from inside a frame.");
            }
            for (int i = 0; i < count; i++)
            {
                Scene.RunFrame();
            }
        }

        /// <summary>
        /// Starts clean: destroys every object at once (OnDisable/OnDestroy are sent to live scene
        /// objects), drops pending Start, Destroy and coroutine work, registered assets, recorded
        /// URLs and platform calls, the download cache records, and resets time (frame 0, time 0,
        /// 1/30 s frames), the random seed, the screen (1080x1920 portrait),
        /// pressed keys and touches, the persistent data path and the quality and application settings.
        /// </summary>
        public static void Reset()
        {
            if (Scene.inFrame)
            {
                throw new InvalidOperationException("Reset cannot be called from inside a frame.");
            }
            Scene.Clear();
            Resources.Clear();
            Application.Reset();
            Screen.Reset();
            Input.Reset();
            Time.Reset();
            Random.Reset();
            Caching.Reset();
            platformCalls.Clear();
        }

        /// <summary>
        /// Registers an asset that Resources.Load(path) returns (path without extension, as Unity
        /// writes it). A GameObject registered here becomes a prefab template: it and its children
        /// stay out of the player loop (no Awake, Start, Update...) and are only copied by Instantiate.
        /// Registering null removes the path.
        /// </summary>
        public static void RegisterAsset(string path, Object asset)
        {
            GameObject go = asset as GameObject;
            if (go)
            {
                MarkAsPrefab(go);
            }
            Resources.Register(path, asset);
        }

        /// <summary>
        /// Creates an empty prefab template: a GameObject outside the player loop, so components added
        /// to it (or to children parented under it before their components are added) get no Awake.
        /// </summary>
        public static GameObject CreatePrefab(string name)
        {
            return new GameObject(name, true, typeof(Transform));
        }

        /// <summary>Turns an existing GameObject into a prefab template (see <see cref="RegisterAsset"/>).</summary>
        public static void MarkAsPrefab(GameObject gameObject)
        {
            if (gameObject.isAsset)
            {
                return;
            }
            gameObject.isAsset = true;
            Scene.RefreshTree(gameObject);
        }

        /// <summary>Sets the length of each frame in seconds (Time.deltaTime); default 1/30.</summary>
        public static void SetDeltaTime(float seconds)
        {
            if (seconds <= 0f)
            {
                throw new ArgumentOutOfRangeException(nameof(seconds));
            }
            Time.frameDelta = seconds;
        }

        /// <summary>
        /// Sets Screen.width and Screen.height in pixels (default 1080x1920); Screen.orientation
        /// becomes LandscapeLeft when wider than high, else Portrait.
        /// </summary>
        public static void SetScreenSize(int width, int height)
        {
            Screen.widthValue = width;
            Screen.heightValue = height;
            Screen.orientationValue = width > height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
        }

        /// <summary>Presses a key: Input.GetKeyDown(key) is true during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.pressedKeys.Add(key);
        }

        /// <summary>Touches the screen with one finger: Input.touchCount is 1 during the next frame.</summary>
        public static void Touch()
        {
            Input.pendingTouches = 1;
        }

        /// <summary>Sets Application.persistentDataPath (the folder is created if missing).</summary>
        public static void SetPersistentDataPath(string path)
        {
            Application.persistentDataPathOverride = path;
        }

        /// <summary>Every URL passed to Application.OpenURL since the last Reset, in order.</summary>
        public static IReadOnlyList<string> OpenedUrls
        {
            get { return Application.openedUrls; }
        }

        /// <summary>
        /// Every call made to the platform stand-ins (Social, AndroidJavaClass, AndroidJavaObject)
        /// since the last Reset, as text such as "Social.ReportScore(100, board)".
        /// </summary>
        public static IReadOnlyList<string> PlatformCalls
        {
            get { return platformCalls; }
        }

        private static readonly List<string> platformCalls = new List<string>();

        internal static void RecordPlatformCall(string call)
        {
            platformCalls.Add(call);
        }
    }
}
