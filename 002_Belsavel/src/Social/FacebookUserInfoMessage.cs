/*
 * Protobuf record holding four app request info entries, covering gift and ask-for-help sending
 * and accepting. It also holds a HUD button dismiss time as field 100.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Social
{
    using Belsavel.Core.Global;

    [System.Serializable]
    [ProtoContract]
    public class FacebookUserInfoMessage : ProtobufMessage
    {
        /// <summary>
        /// Each entry starts as a new object, so it is not null when its field is absent from the
        /// data.
        /// </summary>
        [ProtoMember(1)]
        public AppRequestInfoMessage giftSendInfo = new AppRequestInfoMessage();
        
        [ProtoMember(2)]
        public AppRequestInfoMessage giftAcceptInfo = new AppRequestInfoMessage();
        
        [ProtoMember(3)]
        public AppRequestInfoMessage askForHelpAcceptInfo = new AppRequestInfoMessage();
        
        [ProtoMember(4)]
        public AppRequestInfoMessage askForHelpSendInfo = new AppRequestInfoMessage();

        [ProtoMember(100)]
        public long hudButtonDismissTime;
    }
}
