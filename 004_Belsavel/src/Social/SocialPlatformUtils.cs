using System;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Social
{
	/// <summary>
	/// Signing in to the device's social platform (leaderboards, achievements); each platform has
	/// its own. Listeners hear each change of the sign-in status, which also closes the processing
	/// dialog a sign-in put up.
	/// </summary>
	public abstract class SocialPlatformUtils
	{
		/// <summary>
		/// Told whether the user is signed in, each time the status may have changed.
		/// </summary>
		public static event Action<bool> OnAuthenticationStatusChanged = delegate { };

		private bool _initialized;

		/// <summary>
		/// The platform of this device, once the game has set it up.
		/// </summary>
		public static SocialPlatformUtils Instance { get; set; }

		public virtual void Initialize()
		{
			_initialized = true;
		}

		public abstract void Authenticate(bool automatically = false);
		public abstract bool Authenticated();
		public abstract void ShowLeaderboardUI(string leaderboardName);
		public abstract void ReportScore(long highScore, string leaderboardName, Action<bool> callback);
		public abstract void UnlockAchievement(string achievementName, Action<bool> callback);
		public abstract void ShowAchievementUI();
		public abstract void SignOut(bool silently = false);
		public abstract string GetUserName();
		public abstract string GetNetworkName();

		/// <summary>
		/// Signing in without the user asking waits until the platform is set up.
		/// </summary>
		protected virtual bool CanAuthenticateAutomatically()
		{
			return _initialized;
		}

		protected virtual void DidStartAuthentication()
		{
			CrashReporterController.Instance.LeaveBreadcrumb("Signing in to " + GetNetworkName());
		}

		protected virtual void AuthenticationStatusChanged()
		{
			ProcessingViewController.DismissAll();
			OnAuthenticationStatusChanged(Authenticated());
		}

		protected bool IsSocialPlatformAuthenticated()
		{
			return UnityEngine.Social.localUser.authenticated;
		}

		protected string GetNetworkId()
		{
			return UnityEngine.Social.localUser.id;
		}
	}
}
