using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.API
{
    using Belsavel.Core.Global;

    [ProtoContract]
    public class FacebookUpdateGameFriendsMessage : ProtobufMessage, IAPIRequest, ISerializableByteArray
    {
        /// <summary>
        /// ct is not set, so the call is not blocking (RequestMessage leaves ct null).
        /// </summary>
        public FacebookUpdateGameFriendsMessage(string facebookGameFriends)
        {
            RequestMessage = new RequestMessage("updateFacebookGameFriendsProtobuf");
            this.facebookGameFriends = facebookGameFriends;
        }

        [ProtoMember(1, Name = "requestMessage", IsRequired = true)]
        public RequestMessage RequestMessage { get; set; }

        [ProtoMember(2)]
        public string facebookGameFriends;
    }
}
