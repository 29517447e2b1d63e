/*
 * Shows a dialog for a world event notice with a countdown to the event's end time. The controller
 * stores the message, and Present queues ShowView. ShowView builds the dialog from the notice's
 * prefab and passes the message to the view inside a config object. The view starts its countdown
 * label from the message's endTime.
 */
using Belsavel.Core;
using Belsavel.DisplayNotice;
using UnityEngine;
using Belsavel.UI;
using Belsavel.UI.Snapshotter;

namespace Belsavel.Game.DisplayNotice
{
    public class AppDynamicWorldEventNoticeViewConfig
    {
        public AppDynamicWorldEventNoticeMessage message;
    }

    public class AppDynamicWorldEventNoticeView : MonoBehaviour
    {
        /// <summary>
        /// The countdown label is optional: a prefab without one is configured without a timer.
        /// </summary>
        [SerializeField] private CountdownLabel _timer = null;

        public void Configure(AppDynamicWorldEventNoticeViewConfig config)
        {
            var message = config.message;

            if (_timer != null)
            {
                _timer.SetupCountdown(message.endTime);
            }
        }
    }

    public class AppDynamicWorldEventNoticeViewController : INoticeViewController, IViewEventSubscriber, IViewDismissSubscriber
    {
        private Dialog _dialog;
        private AppDynamicWorldEventNoticeMessage _notice;

        public AppDynamicWorldEventNoticeViewController()
        {
        }


        public void SetNoticeMessage(INoticeMessage inputMessage)
        {
            _notice = inputMessage as AppDynamicWorldEventNoticeMessage;
        }

        public void OnViewDismiss(GameObject view)
        {
            // This removes the queued ShowView and drops the message, so a later ShowView call
            // would have no notice.
            ViewPresentationManager.Instance.Remove(ShowView);
            _notice = null;
            view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
        }

        public void Present(ViewPresentation type)
        {
            ViewPresentationManager.Instance.Push(ShowView, type);
        }

        private void ShowView()
        {
            // Without a prefab name no dialog is created and nothing is subscribed.
            if (string.IsNullOrEmpty(_notice.prefabName))
            {
                return;
            }

            MainCanvasSnapshotter.PauseAndDisplay();

            ViewManager.Create<Dialog>(ViewManagerRegistry.MainViewManager, _notice.prefabName, delegate(Dialog dialog) {
                // The dialog is kept so that DismissDialog can hide it.
                _dialog = dialog;

                AppDynamicWorldEventNoticeView view = _dialog.GetComponent<AppDynamicWorldEventNoticeView>();
                view.Configure(new AppDynamicWorldEventNoticeViewConfig{ message = _notice});

                _dialog.SubscribeToViewEvents(this);

                // Back hides the dialog through the default behaviour; DismissDialog has no caller.
                _dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                _dialog.GetOrAddComponent<SnapshotRemovalBehavior>();

                _dialog.Show();
            });
        }

        /// <summary>
        /// Hides the dialog and clears the field, so a second call does nothing.
        /// </summary>
        private void DismissDialog()
        {
            if (_dialog != null)
            {
                _dialog.Hide();
                _dialog = null;
            }
        }
    } // end class AppDynamicWorldEventNoticeViewController

} // end namespace Belsavel.Game.DisplayNotice
