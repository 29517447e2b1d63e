/*
 * Configures Bugsnag error reporting from a Unity object. The handler registered in Awake copies
 * user details into the "user" tab and shows or hides the object by the shared DisableBugsnag
 * flag. Start sets the endpoint and release stage, and OnDestroy removes the handler.
 */
using System;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using AppConstants = Belsavel.Core.AppConstants;

namespace BugsnagUtils {
  class InitializeBugsnag : UnityEngine.MonoBehaviour {
    void Awake() {
      GameContextController.OnGameContextUpdated += HandleOnGameContextUpdated;
    }

    void Start() {
      InitializeDefaultSettings();
    }

    void OnDestroy() {
      GameContextController.OnGameContextUpdated -= HandleOnGameContextUpdated;
    }

    void InitializeDefaultSettings() {
      Bugsnag.NotifyUrl = "http://bugsnag.prod.example:49000";
      Bugsnag.ReleaseStage = Belsavel.Core.Initialization.AppConfig.Instance.Environment.ToString();
    }

    void HandleOnGameContextUpdated(Dictionary<string, object> updatedKeys) {
      // Updates that arrive before Bugsnag is initialized are dropped and not replayed.
      if (Bugsnag.isInitialized == false) return;
      if (updatedKeys.ContainsKey("UserInfo") && Belsavel.Core.UserInfo.IsAvailable()) {
        Bugsnag.AddToTab("user", "id", GameContextModel<IUserInfoMessage, UserInfo>.Instance.Id.ToString());
        // The same Id is stored under both "id" and "userId".
        Bugsnag.AddToTab("user", "userId", GameContextModel<IUserInfoMessage, UserInfo>.Instance.Id.ToString());
        Bugsnag.AddToTab("user", "level", GameContextModel<IUserInfoMessage, UserInfo>.Instance.Level.ToString());
      }
      if (updatedKeys.ContainsKey("AppConstants") && AppConstants.SharedConstants.IsAvailable()) {
        var canExecute = GameContextModel<AppConstants.ISharedConstants, AppConstants.SharedConstants>.Instance.DisableBugsnag == false;
        // Deactivating does not call OnDestroy, so the handler stays subscribed and a later update
        // can reactivate the object.
        if (gameObject.activeSelf != canExecute) {
          gameObject.SetActive(canExecute);
        }
      }
    }
  }
}
