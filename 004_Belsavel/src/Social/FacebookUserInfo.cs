/*
 * Tracks a player's daily-style quotas for sending and accepting gifts and help requests, plus a
 * HUD dismiss time. Each of the four request kinds has its own AppRequestModel, which is loaded
 * from the matching section of the incoming message in HandleDataUpdated. Between updates, the On*
 * callbacks raise the local counts, so the derived "allowed" values shrink without waiting for new
 * data.
 */
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Social
{
    public class FacebookUserInfo : GameContextModel<FacebookUserInfoMessage, FacebookUserInfo>
    {
        /// <summary>
        /// Each model holds a MaxLimit and a CurrentAmount; the properties below read them
        /// directly.
        /// </summary>
        private AppRequestModel _giftSendModel = new AppRequestModel();
        private AppRequestModel _giftAcceptModel = new AppRequestModel();

        private AppRequestModel _askforHelpAcceptModel = new AppRequestModel();
        private AppRequestModel _askforHelpSendModel = new AppRequestModel();

        public FacebookUserInfo() { }

        public int GiftAcceptLimit { get { return _giftAcceptModel.MaxLimit; } }
        public int NumGiftsAccepted { get { return _giftAcceptModel.CurrentAmount; } }
        /// <summary>
        /// Clamped at zero, so a count past the limit reports no remaining requests. For example,
        /// limit 5 with 7 accepted gives 5 - 7 = -2, which becomes 0.
        /// </summary>
        public int NumGiftAcceptRequestsAllowed { get { return Mathf.Max(0, GiftAcceptLimit - NumGiftsAccepted); } }
        public int GiftSendLimit { get { return _giftSendModel.MaxLimit; } }
        public int NumGiftsSent { get { return _giftSendModel.CurrentAmount; } }
        public int NumGiftSendRequestsAllowed { get { return Mathf.Max(0, GiftSendLimit - NumGiftsSent); } }

        public int AskForHelpAcceptLimit { get { return _askforHelpAcceptModel.MaxLimit; } }
        public int AskForHelpAcceptAmount { get { return _askforHelpAcceptModel.CurrentAmount; } }
        public int NumAskForHelpAcceptRequestsAllowed { get { return Mathf.Max(0, AskForHelpAcceptLimit - AskForHelpAcceptAmount); } }
        public int AskForHelpSendLimit { get { return _askforHelpSendModel.MaxLimit; } }
        public int AskForHelpSendAmount { get { return _askforHelpSendModel.CurrentAmount; } }
        public int NumAskForHelpSendRequestsAllowed { get { return Mathf.Max(0, AskForHelpSendLimit - AskForHelpSendAmount); } }

        /// <summary>
        /// Returns 0 until a message has been stored as Data.
        /// </summary>
        public long FBHUDDismissTime { get { return Data == null ? 0 : Data.hudButtonDismissTime; } }

        protected override void HandleDataUpdated(FacebookUserInfoMessage fbUserInfoMsg)
        {
            // A null update leaves all four models holding their previous values.
            if (fbUserInfoMsg == null)
                return;

            _giftSendModel.InitWithMessage(fbUserInfoMsg.giftSendInfo);
            _giftAcceptModel.InitWithMessage(fbUserInfoMsg.giftAcceptInfo);

            _askforHelpAcceptModel.InitWithMessage(fbUserInfoMsg.askForHelpAcceptInfo);
            _askforHelpSendModel.InitWithMessage(fbUserInfoMsg.askForHelpSendInfo);
        }

        public void OnGiftsAccepted(int numRequests)
        {
            // Only the local count changes here, and the limit stays as it is. The next data
            // update re-initialises the model from the message.
            this._giftAcceptModel.CurrentAmount += numRequests;
            DebugCurrentState();
        }

        public void OnGiftsSent(int numRequests)
        {
            this._giftSendModel.CurrentAmount += numRequests;
            DebugCurrentState();
        }

        public void OnAskForHelpAccepted(int numRequests)
        {
            this._askforHelpAcceptModel.CurrentAmount += numRequests;
            DebugCurrentState();
        }

        public void OnAskForHelpSent(int numRequests)
        {
            this._askforHelpSendModel.CurrentAmount += numRequests;
            DebugCurrentState();
        }

        protected void DebugCurrentState()
        {
        }
    }
}
