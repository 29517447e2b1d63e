/*
 * Provides the Android social layer on top of Google Play Games: activation, sign-in,
 * leaderboards, achievements and sign-out. Initialize must run first, because it activates Play
 * Games as the social platform that the UnityEngine.Social calls below go through. Authenticate
 * starts one sign-in attempt at a time and races the platform callback against a timeout
 * coroutine. Both paths finish in HandleAuthentication, which can retry once in non-silent mode
 * before it broadcasts the status.
 */
using System.Collections;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using Belsavel.Core;
using Belsavel.Core.SocialSignOn;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Belsavel.Social
{
    #region Android Utility
    public class SocialPlatformUtilsAndroid : SocialPlatformUtils
    {
        /// <summary>
        /// Makes Initialize run at most once per instance.
        /// </summary>
        private bool _initialized;
        private bool _authenticating;
        /// <summary>
        /// Starts true and is only cleared in HandleAuthentication, so the silent attempt happens
        /// once per instance.
        /// </summary>
        private bool _attemptSilentLogin = true;

        public override void Initialize()
        {
            if (_initialized)
                return;
            _initialized = true;
            base.Initialize();

            var builder = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder();
            var config = builder.Build();
            // Builds a default client configuration and installs it before activation.
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();

        }


        public override void Authenticate(bool automatically = false)
        {
            // skip if already authenticated or already authenticating
            if(Authenticated())
                return;

            // Blocks a second concurrent attempt. HandleAuthentication clears this flag.
            if (_authenticating)
                return;

            // silent will silently attempt to authenticate - otherwise show popup modal
            if (automatically && !CanAuthenticateAutomatically())
                return;

            // This is set before the dialog and the platform call, so a re-entrant call during
            // them returns early.
            _authenticating = true;

            if (!automatically)
            {
                var pcv = new ProcessingViewController("ProcessingViewDialog");
                ProcessingViewController.Present(pcv, ViewPresentation.Immediate);
            }
            DidStartAuthentication();

            var timeoutCoroutine = CoroutineHelper.StartCoroutine(AuthenticateTimeout());
            // The second argument tells Play Games whether to try signing in silently.
            PlayGamesPlatform.Instance.Authenticate(success =>
            {
                // The callback ignores the result if the timeout has already handled the attempt,
                // because HandleAuthentication has cleared _authenticating by then.
                timeoutCoroutine.Stop();
                if (_authenticating)
                    HandleAuthentication(success);
            }, _attemptSilentLogin);
        }


        IEnumerator AuthenticateTimeout()
        {
            // Measured in whatever unit TimeUtils.Now uses. The loop checks once per frame.
            const long timeout = 60;
            var endTime = TimeUtils.Now + timeout;

            while(TimeUtils.Now <= endTime)
                yield return null;

            // Reports the local user's current state when the platform never called back.
            HandleAuthentication(UnityEngine.Social.localUser.authenticated);
        }


        void HandleAuthentication(bool success)
        {
            // Cleared first so that the retry below can pass the in-progress guard in
            // Authenticate.
            _authenticating = false;
            // if fail, attempt non silent login
            if(!success && _attemptSilentLogin)
            {
                _attemptSilentLogin = false;
                // The retry is automatic, so it still needs CanAuthenticateAutomatically. Because
                // _attemptSilentLogin is now false, a second failure broadcasts instead of
                // retrying.
                Authenticate(true);
            }
            else
            {
                // broadcast login status back to listeners
                AuthenticationStatusChanged();
            }
        }


        public override bool Authenticated()
        {
            if (!IsSocialPlatformAuthenticated())
                return false;

            // make sure playservices is the same user-id as device integrations
            var socialId = SocialSignOnManager.Instance.GetSocialId(GetNetworkName());
            var networkUserId = GetNetworkId();
            // Being signed in to the platform is not enough. Both ids must be non-empty and equal,
            // or the user counts as not authenticated.
            if (string.IsNullOrEmpty(socialId) || string.IsNullOrEmpty(networkUserId) || !socialId.Equals(networkUserId))
                return false;

            return true;
        }

        public override void ShowLeaderboardUI(string leaderboardName)
        {
            if(!Authenticated())
                return;

            PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardName);
        }

        public override void ReportScore(long highScore, string leaderboardName, System.Action<bool> callback)
        {
            // In this early return and the one below, the callback is not invoked.
            if(leaderboardName == null)
            {
                return; 
            }
            
            if(!Authenticated())
                return;

            UnityEngine.Social.ReportScore(highScore, leaderboardName, callback);
        }

        public override void UnlockAchievement(string achievementName, System.Action<bool> callback)
        {
            if(!Authenticated())
                return;

            // A progress of 100 marks the achievement as fully unlocked.
            UnityEngine.Social.ReportProgress(achievementName, 100, callback);
        }

        public override void ShowAchievementUI()
        {
            if(!Authenticated())
                return;

            UnityEngine.Social.ShowAchievementsUI();
        }

        public override void SignOut(bool silently = false)
        {
            if(!silently)
            {
                var pcv = new ProcessingViewController("ProcessingViewDialog");
                ProcessingViewController.Present(pcv, ViewPresentation.Immediate);
            }

            PlayGamesPlatform.Instance.SignOut();
            // Broadcasts the change whether or not a user was signed in.
            AuthenticationStatusChanged();
        }

        public override string GetUserName()
        {
            // Returns null whenever the id check in Authenticated fails, even if the platform
            // itself is signed in.
            if(!Authenticated())
                return null;

            return UnityEngine.Social.localUser.userName;
        }

        public override string GetNetworkName()
        {
            return "googleplay";
        }
    }

    #endregion Android Utility
}
