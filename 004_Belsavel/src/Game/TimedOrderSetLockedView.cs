/*
 * Dialog content for a locked order set: Configure picks the unlock text by whether the player has
 * reached the level, and the close button asks the delegate to dismiss.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game {
    public class TimedOrderSetLockedView : MonoBehaviour, IConfigurable<TimedOrderSetLockedViewConfig> {

        // -----------------------------------------------------------------------
        // Public

        public void Configure(TimedOrderSetLockedViewConfig config) {
            if (config.ReachedLevelRequirement)
            {
                _unlockLabel.text = string.Format(AppStrings.Instance.StringForKey("TIMED_ORDER_SET:EXPAND_TO_UNLOCK"));
            }
            else
            {
                // Only this branch passes the unlock level as a format argument.
                _unlockLabel.text = string.Format(AppStrings.Instance.StringForKey("TIMED_ORDER_SET:UNLOCKS_AT"), config.UnlockLevel);
            }
            _delegate = config.Delegate;
        }

        public void OnClosePressed() {
            _delegate.Dismiss();
        }

        // -----------------------------------------------------------------------
        // Private

        [SerializeField] private FontController _unlockLabel;
        
        private ITimedOrderSetLockedViewDelegate _delegate;
    
    }
}
