using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.API
{
    using Belsavel.Core.Global;

    [ProtoContract]
    public class FacebookUpdateGameFriendsMessage : ProtobufMessage, IAPIRequest, ISerializableByteArray
    {
        /// <summary>
        /// Unlike the other requests here, ct is not set, so it keeps whatever RequestMessage gives
        /// it.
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
