/*
 * Launches an Android app by package name, or opens its install URL when no launch intent is
 * found, and then hides any Dialog on the same object. Other components use it to act on a
 * promotion.
 */
using System;
using System.Collections;
using UnityEngine;
using Belsavel.UI;

namespace Belsavel.Ads.UI
{
	public class PromotionAdsLauncher : MonoBehaviour
	{
        private bool appExited = false;

		/// <summary>
		/// Asks the Android package manager for a launch intent. Any exception from the Java calls
		/// is swallowed, so the result only tells whether an intent was obtained, not whether the
		/// activity started.
		/// </summary>
		public bool CheckAppInstalled(string appHandler, bool launch)
		{
            AndroidJavaObject intent = null;
            try {
                AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");
                intent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", appHandler);
                if (launch)
                {
                    currentActivity.Call("startActivity", intent);
                }
            } catch (Exception) {
            }

            return intent != null;
		}

		public void LaunchOrInstall(string appHandler, string installUrl)
		{
            // Falls back to the install URL only when no launch intent exists.
            if (!CheckAppInstalled(appHandler, true)) {
                Application.OpenURL(installUrl);
            }
			
			Dialog dialog = gameObject.GetComponent<Belsavel.UI.Dialog>();
			if (dialog != null)
			{
				dialog.Hide();
			}
		}

        private void OnApplicationPause() {
            appExited = true;
        }

        IEnumerator OpenApp(string appHandler, string installUrl) {
            appExited = false;
            Application.OpenURL(appHandler);
            yield return new WaitForSeconds(1);

            if (appExited == true){
                appExited = false;
            } else {
                Application.OpenURL(installUrl);
            }
            
            Dialog dialog = gameObject.GetComponent<Belsavel.UI.Dialog>();
            if (dialog != null)
            {
                dialog.Hide();
            }
        }
	}
}
