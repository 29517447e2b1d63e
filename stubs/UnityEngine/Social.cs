// Stand-in for the Unity engine (UnityEngine.dll): only the members the game's files call.
using System;
using System.Globalization;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    /// <summary>
    /// The social platform (leaderboards, achievements). No platform exists here: the local user is
    /// not signed in, reports fail, and every call is recorded in <see cref="StandIn.PlatformCalls"/>.
    /// </summary>
    public static class Social
    {
        private static readonly LocalUser user = new LocalUser();

        /// <summary>The local user: never authenticated here.</summary>
        public static ILocalUser localUser
        {
            get { return user; }
        }

        /// <summary>Records the score; the callback is told it failed.</summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            StandIn.RecordPlatformCall("Social.ReportScore(" + score.ToString(CultureInfo.InvariantCulture) + ", " + board + ")");
            if (callback != null)
            {
                callback(false);
            }
        }

        /// <summary>Records the progress; the callback is told it failed.</summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            StandIn.RecordPlatformCall("Social.ReportProgress(" + achievementID + ", " + progress.ToString(CultureInfo.InvariantCulture) + ")");
            if (callback != null)
            {
                callback(false);
            }
        }

        /// <summary>Records the call; no UI is shown.</summary>
        public static void ShowAchievementsUI()
        {
            StandIn.RecordPlatformCall("Social.ShowAchievementsUI()");
        }

        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated
            {
                get { return false; }
            }

            public string userName
            {
                get { return ""; }
            }

            public string id
            {
                get { return ""; }
            }
        }
    }

    /// <summary>
    /// A Java object on Android. No Android exists here: each call is recorded in
    /// <see cref="StandIn.PlatformCalls"/> and answers default values (null objects).
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;

        internal AndroidJavaObject(string className)
        {
            this.className = className;
        }

        /// <summary>Calls a Java method with no result.</summary>
        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        /// <summary>Calls a Java method; answers default(T) (null for objects).</summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return default(T);
        }

        /// <summary>Reads a static Java field; answers default(T) (null for objects).</summary>
        public T GetStatic<T>(string fieldName)
        {
            StandIn.RecordPlatformCall(className + "." + fieldName);
            return default(T);
        }

        public void Dispose()
        {
        }

        private void Record(string methodName, object[] args)
        {
            StandIn.RecordPlatformCall(className + "." + methodName + "(" + string.Join(", ", args ?? new object[0]) + ")");
        }
    }

    /// <summary>A Java class on Android (see <see cref="AndroidJavaObject"/>).</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
            StandIn.RecordPlatformCall("new AndroidJavaClass(" + className + ")");
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>The user signed in to the social platform on this device.</summary>
    public interface ILocalUser
    {
        /// <summary>True once signed in.</summary>
        bool authenticated { get; }

        /// <summary>The user's display name.</summary>
        string userName { get; }

        /// <summary>The user's id on the platform.</summary>
        string id { get; }
    }
}
