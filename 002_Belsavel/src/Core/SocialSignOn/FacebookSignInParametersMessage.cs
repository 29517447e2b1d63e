/*
 * Protobuf record holding facebook sign-in values in fields 1 to 4: user id, profile, access token
 * and app requests. It has no request header and implements no request interface.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.SocialSignOn
{
    using Belsavel.Core.Global;

    [ProtoContract]
    public class FacebookSignInParametersMessage : ProtobufMessage
    {
        #region Fields serialized by ProtoBuf
        
        [ProtoMember(1)]
        public string fbuid;
        
        [ProtoMember(2)]
        public string fbProfile;
        
        [ProtoMember(3)]
        public string facebookAccessToken;

        [ProtoMember(4)]
        public string appRequests;
        
        #endregion
    }
}
