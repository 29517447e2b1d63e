/*
 * Presents the locked dialog through the presentation queue and tears it down when it is
 * dismissed. ShowView runs when the queue reaches it: it pauses the main canvas snapshot, reuses
 * or creates the dialog, hides the HUD, configures the view and subscribes to view events.
 * OnViewDismiss removes the hidden HUD state, removes ShowView from the queue and unsubscribes,
 * while Dismiss hides the dialog.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game {
    public class TimedOrderSetLockedViewController : ITimedOrderSetLockedViewDelegate, IViewEventSubscriber, IViewDismissSubscriber {
        public TimedOrderSetLockedViewController(int unlockLevel) {
            _unlockLevel = unlockLevel;
        }

        // ---- Start ITimedOrderSetLockedViewDelegate ----

        public static void Present(TimedOrderSetLockedViewController controller, ViewPresentation type)
        {
            ViewPresentationManager.Instance.Push(controller.ShowView, type);
        }
        
        private void ShowView() {
            Snapshotter.MainCanvasSnapshotter.PauseAndDisplay();

            ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableDialog>("BoardwalkLockedDialog", reusableDialog => {
                HUDStack.Instance.Push(HUDStack.State.Hidden);

                _view = reusableDialog.GetComponent<TimedOrderSetLockedView>();
                // The requirement counts as reached when the player level is at least the unlock
                // level, e.g. level 10 with unlock level 10 shows the expand text.
                _view.Configure(new TimedOrderSetLockedViewConfig {
                    Delegate = this,
                    UnlockLevel = _unlockLevel,
                    ReachedLevelRequirement = UserInfo.Instance.Level >= _unlockLevel,
                        
                });

                reusableDialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                reusableDialog.GetOrAddComponent<SnapshotRemovalBehavior>();

                reusableDialog.SubscribeToViewEvents(this);
                reusableDialog.Show();
            });
        }

        public void OnViewDismiss(GameObject view){
            // Pairs with the Push of the hidden HUD state in ShowView.
            HUDStack.Instance.Remove(HUDStack.State.Hidden);
            ViewPresentationManager.Instance.Remove(ShowView);
            view.GetComponent<ReusableDialog>().UnsubscribeToViewEvents(this);
        }

        public void Dismiss() {
            // Clearing _view makes later Dismiss calls do nothing.
            if (_view != null) {
                _view.GetComponent<ReusableDialog>().Hide();
                _view = null;
            }
        }
        
        // ---- End ITimedOrderSetLockedViewDelegate ----

        private TimedOrderSetLockedView _view;
        private int _unlockLevel;
    }
}
