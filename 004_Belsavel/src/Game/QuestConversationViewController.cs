/*
 * Plays a quest's illustrated conversation one message at a time in a reusable dialog, then hands
 * over to the quest UI. Present wraps ShowView in a presentation action and pushes it to the
 * presentation manager. ShowView opens the dialog, hides the HUD and subscribes this controller to
 * the dialog's events. When showing begins, RefreshView draws the step at _currentStepIndex, and
 * each MoveToNextStep call advances that index, skipping steps that lack text or either image,
 * until passing the last step dismisses the dialog. When hiding begins the quest UI for the same
 * quest is opened, and dismissal undoes the HUD and presentation state and clears every reference.
 */
using Belsavel.Core;
using Belsavel.Quests;
using Belsavel.UI;
using Belsavel.UI.Snapshotter;

namespace Belsavel.Game
{   
    public class QuestConversationViewController : IViewEventSubscriber, IViewShowBeginSubscriber, IViewHideBeginSubscriber , IViewDismissSubscriber
    {
        /// <summary>
        /// Set only inside the ReuseOrCreate callback and cleared on dismissal; Dismiss does
        /// nothing while it is null.
        /// </summary>
        private ReusableDialog             _dialog;
        private QuestConversationView      _conversationView;
        /// <summary>
        /// Position in _illustrationViewMessages of the message on screen; reset to 0 each time the
        /// dialog is shown.
        /// </summary>
        private int                        _currentStepIndex;
        private IQuest                     _quest;
        private IllustrationViewMessage[]  _illustrationViewMessages;
        private IPresentationAction        _presentViewAction;
        
        public QuestConversationViewController(IQuest quest)
        {
            if(quest != null) {
                _quest = quest;
                _illustrationViewMessages = quest.GetData().illustrationViews;
            }
        }

        /// <summary>
        /// Static, so the caller passes the controller in; ShowView is not called here but runs
        /// through the pushed action.
        /// </summary>
        public static void Present(QuestConversationViewController controller, ViewPresentation type)
        {
            controller._presentViewAction = new QuestPresentViewAction(controller.ShowView,
                                                                       controller._quest);
            Singleton<ViewPresentationManager>.Instance.Push(controller._presentViewAction,
                                                            type);
        }
        
        #region Show dialog
        private void ShowView()
        {
            MainCanvasSnapshotter.PauseAndDisplay();
            // The dialog is reused or created by name, and all setup happens in the callback, so
            // the fields below are only valid after it has run.
            ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableDialog>("QuestConversationDialog",
                                                                              (dialog) =>
            {
                Singleton<HUDStack>.Instance.Push(HUDStack.State.Hidden);

                // Reset here so a reused dialog always starts from the first message.
                _currentStepIndex = 0;
                _dialog = dialog;
                _conversationView = dialog.GetComponent<QuestConversationView>();

                _dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                _dialog.GetOrAddComponent<SnapshotRemovalBehavior>();

                _dialog.SubscribeToViewEvents(this);

                _dialog.Show();

                // The quest counts as seen as soon as its conversation starts showing, before any
                // message is read.
                _quest.IsNew = false;
            });
        }
        #endregion

        /// <summary>
        /// Shows the message at _currentStepIndex. A null message, or one missing its text, left
        /// image or right image, is skipped through MoveToNextStep, which calls back into here, so
        /// the two methods walk forward until a complete message is shown or the end dismisses the
        /// dialog. Example: with three messages where message 1 has no left image, moving on from 0
        /// lands on 1, which is skipped, and message 2 is shown.
        /// </summary>
        private void RefreshView()
        {
            if(_illustrationViewMessages == null) {
                Dismiss();
                return;
            }

            IllustrationViewMessage message = _illustrationViewMessages[ _currentStepIndex ];
            
            if(message == null) {
                MoveToNextStep();
                return;
            }
            if(message.text == null ||
               message.leftImage == null ||
               message.rightImage == null) {
                MoveToNextStep();
                return;
            }
            
            // The left image's highlight flag tells the view which character is speaking.
            _conversationView.Configure(new QuestConversationViewConfig() {
                                                   controller = this,
                                                   messageText = message.text,
                                                   leftCharacterSpeaking = message.leftImageHighlighted,
                                                   leftCharacterImagePath = message.leftImage,
                                                   rightCharacterImagePath = message.rightImage
            });
        }
        
        #region Interface callback
        public void SkipTapped()
        {
            AppQuestUtils.LogQuest("QuestPopup",
                                   string.Empty,
                                   "SkipConversation",
                                   string.Empty,
                                   _quest.Id,
                                   0,
                                   0,
                                   0);
            Dismiss();
        }

        public void Dismiss()
        {
            if (_dialog != null)
            {
                _dialog.Hide();
            }
             
        }

        /// <summary>
        /// Advances one step; past the last message, or with no messages at all, it dismisses
        /// instead.
        /// </summary>
        public void MoveToNextStep()
        {
            _currentStepIndex++;
            if(_illustrationViewMessages == null) {
                Dismiss();
                return;
            }
            
            if(_currentStepIndex >= _illustrationViewMessages.Length)
            {
                Dismiss();
                return;
            }

            // RefreshView may skip ahead through more invalid messages or dismiss, so the array
            // and index are checked again before the current message is read for the animation
            // state.
            RefreshView();
            if(_illustrationViewMessages == null ||
               _currentStepIndex >= _illustrationViewMessages.Length) {
                return;
            }
            IllustrationViewMessage message = _illustrationViewMessages[ _currentStepIndex ];
            _conversationView.RefreshAnimationState( message.leftImageHighlighted );

        }
        #endregion

        #region Dialog event callbacks

        /// <summary>
        /// The first message is drawn when the dialog starts showing, from the index ShowView reset
        /// to 0.
        /// </summary>
        public void OnViewShowBegin(UnityEngine.GameObject view)
        {
            RefreshView();
        }

        public void OnViewHideBegin(UnityEngine.GameObject view)
        {
            // Set before the quest UI opens, so logs that read AppQuestUtils.EntryChannel, such as
            // those in QuestViewController, name this popup.
            AppQuestUtils.EntryChannel = "QuestPopup";
            Singleton<QuestUIManager>.Instance.ShowQuestUI(_quest.Id);
        }

       
        public void OnViewDismiss(UnityEngine.GameObject view)
        {
            // Undoes the HUD push made in ShowView.
            Singleton<HUDStack>.Instance.Remove(HUDStack.State.Hidden);

            Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
            // Must run before _dialog is nulled below.
            _dialog.UnsubscribeToViewEvents(this);
            _dialog = null;

            _conversationView = null;
            // Clearing the quest means the controller can't be shown again; a later Present is
            // dropped, as QuestPresentViewAction removes itself when the quest is null.
            _quest = null;
            _illustrationViewMessages = null;
        }
        #endregion
    }
}
