/*
 * API request for the facebookProtobufLogin call. The constructor fills the required
 * RequestMessage header with the call name and sets ct. The fields carry the facebook user id,
 * profile, app requests, access token and encrypted profile.
 */
using UnityEngine;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.API
{
    using Belsavel.Core.Global;

    [ProtoContract]
    public class FacebookLoginMessage : ProtobufMessage, IAPIRequest, ISerializableByteArray
    {
        public FacebookLoginMessage()
        {
            RequestMessage = new RequestMessage("facebookProtobufLogin");
            // Sets ct to "b", unlike requests that leave ct at the null that RequestMessage gives
            // it.
            RequestMessage.ct = "b";
        }

        [ProtoMember(1, Name = "requestMessage", IsRequired = true)]
        public RequestMessage RequestMessage { get; set; }

        [ProtoMember(2)]
        public string fbuid;

        [ProtoMember(3)]
        public string fbProfile;

        [ProtoMember(4)]
        public string appRequests;

        [ProtoMember(5)]
        public string accessToken;

        [ProtoMember(6)]
        public string encryptedFbProfile;
    }
}
