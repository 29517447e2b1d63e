// Stand-in for the Unity engine (UnityEngine.dll): only the members the game's files call.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>The running application: data folders, frame rate and URL opening.</summary>
    public static class Application
    {
        internal static string persistentDataPathOverride;
        private static string defaultPersistentDataPath;
        internal static readonly List<string> openedUrls = new List<string>();
        private static int targetFrameRateValue = -1;

        /// <summary>
        /// A writable folder for the game's files: by default a per-process folder under the system
        /// temp folder; set with <see cref="StandIn.SetPersistentDataPath"/>. Created on first use.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = persistentDataPathOverride;
                if (string.IsNullOrEmpty(path))
                {
                    if (defaultPersistentDataPath == null)
                    {
                        defaultPersistentDataPath = Path.Combine(Path.GetTempPath(), "UnityStandIn", Environment.ProcessId.ToString());
                    }
                    path = defaultPersistentDataPath;
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The folder "StreamingAssets" next to the running program.</summary>
        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        /// <summary>False: the game runs as a player, not in the editor.</summary>
        public static bool isEditor
        {
            get { return false; }
        }

        /// <summary>The platform the player runs on: Android.</summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        /// <summary>Requested frames per second (-1: platform default); plain state here.</summary>
        public static int targetFrameRate
        {
            get { return targetFrameRateValue; }
            set { targetFrameRateValue = value; }
        }

        /// <summary>Records the URL (see <see cref="StandIn.OpenedUrls"/>); nothing is opened.</summary>
        public static void OpenURL(string url)
        {
            openedUrls.Add(url);
        }

        internal static void Reset()
        {
            persistentDataPathOverride = null;
            openedUrls.Clear();
            targetFrameRateValue = -1;
            QualitySettings.Reset();
        }
    }

    /// <summary>
    /// The device screen: 1080x1920 pixels in portrait unless set through
    /// <see cref="StandIn.SetScreenSize"/> or <see cref="orientation"/>.
    /// </summary>
    public static class Screen
    {
        internal const int DefaultWidth = 1080;
        internal const int DefaultHeight = 1920;

        internal static int widthValue = DefaultWidth;
        internal static int heightValue = DefaultHeight;
        internal static ScreenOrientation orientationValue = ScreenOrientation.Portrait;

        public static int width
        {
            get { return widthValue; }
        }

        public static int height
        {
            get { return heightValue; }
        }

        /// <summary>How the game is laid out; setting portrait or landscape turns width and height to match.</summary>
        public static ScreenOrientation orientation
        {
            get { return orientationValue; }
            set
            {
                orientationValue = value;
                bool portrait = value == ScreenOrientation.Portrait || value == ScreenOrientation.PortraitUpsideDown;
                bool landscape = value == ScreenOrientation.LandscapeLeft || value == ScreenOrientation.LandscapeRight;
                if ((portrait && widthValue > heightValue) || (landscape && heightValue > widthValue))
                {
                    int w = widthValue;
                    widthValue = heightValue;
                    heightValue = w;
                }
            }
        }

        internal static void Reset()
        {
            widthValue = DefaultWidth;
            heightValue = DefaultHeight;
            orientationValue = ScreenOrientation.Portrait;
        }
    }

    /// <summary>The platforms a player runs on.</summary>
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    /// <summary>How the screen is turned.</summary>
    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    /// <summary>Keys of a keyboard; Escape is the Android back button.</summary>
    public enum KeyCode
    {
        Escape = 27
    }

    /// <summary>
    /// Device input: key presses (made with <see cref="StandIn.PressKey"/>) and touches (<see cref="StandIn.Touch"/>).
    /// </summary>
    public static class Input
    {
        internal static readonly List<KeyCode> pressedKeys = new List<KeyCode>();
        private static readonly List<KeyCode> keysDown = new List<KeyCode>();

        internal static int pendingTouches;
        private static int touchesDown;

        /// <summary>
        /// The number of fingers on the screen: none, unless a touch was made with
        /// <see cref="StandIn.Touch"/> for this frame.
        /// </summary>
        public static int touchCount
        {
            get { return Scene.inFrame ? touchesDown : 0; }
        }

        internal static void Reset()
        {
            pressedKeys.Clear();
            keysDown.Clear();
            pendingTouches = 0;
            touchesDown = 0;
        }

        /// <summary>True during the frame in which the key went down.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return Scene.inFrame && keysDown.Contains(key);
        }

        /// <summary>The keys pressed and the touches made since the last frame go down in this one.</summary>
        internal static void BeginFrame()
        {
            keysDown.Clear();
            keysDown.AddRange(pressedKeys);
            pressedKeys.Clear();
            touchesDown = pendingTouches;
            pendingTouches = 0;
        }
    }

    /// <summary>Rendering quality settings, kept as plain state.</summary>
    public static class QualitySettings
    {
        private static int antiAliasingValue;
        private static int vSyncCountValue = 1;

        /// <summary>Multisample count (0, 2, 4 or 8).</summary>
        public static int antiAliasing
        {
            get { return antiAliasingValue; }
            set { antiAliasingValue = value; }
        }

        /// <summary>Vertical syncs per frame (0: off).</summary>
        public static int vSyncCount
        {
            get { return vSyncCountValue; }
            set { vSyncCountValue = value; }
        }

        internal static void Reset()
        {
            antiAliasingValue = 0;
            vSyncCountValue = 1;
        }
    }
}
