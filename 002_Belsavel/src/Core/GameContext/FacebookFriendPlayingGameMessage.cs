using ProtoBuf;
using Belsavel.Core.Protobuf;
using Belsavel.Social;

namespace Belsavel.Core.GameContext
{
    using Belsavel.Core.Global;

    /// <summary>
    /// This class represents a Message that includes infromation about facebook friends that are playing that specific game.
    /// Note that this message has read-only properties that exist in IFBUserProfile interface for convenience and compatibility 
    /// with FBUser class. 
    /// </summary>
    [System.Serializable]
    [ProtoContract]
    public class FacebookFriendPlayingGameMessage : ProtobufMessage, IFBUserProfile
    {
        public FacebookFriendPlayingGameMessage()
        {
        }

        /// <summary>
        /// The facebook user id that is passed to this class through ProtoBuff deserialization is stored in this property. 
        /// </summary>
        [ProtoMember(1)]
        public string fbuid;

        /// <summary>
        /// This property represents full name of the facebook user as passed to this class through ProtoBuff deserialization.
        /// </summary>
        [ProtoMember(2)]
        public string fbName;

        /// <summary>
        /// This property contains the level of the facebook user in a specific game.
        /// </summary>
        [ProtoMember(3)]
        public int level;

        /// <summary>
        /// This string contains the profile id of the facebook friend.
        /// </summary>
        [ProtoMember(4)]
        public string profileId;

        /// <summary>
        /// Indicates that the facebook friend has requested not to receive direct requests
        /// </summary>
        [ProtoMember(5)]
        public bool cantSendRequest;

        /// <summary>
        /// Indicates that the facebook friend has requested not to receive direct gifts
        /// </summary>
        [ProtoMember(6)]
        public bool cantSendGift;

        #region IFBUserProfile implementation
        /// <summary>
        /// Read-only views over the serialized fields for IFBUserProfile. Fullname reads fbName;
        /// profileId and the two request flags are not exposed through the interface.
        /// </summary>
        public string Fbuid
        {
            get
            {
                return fbuid;
            }
        }

        public string Fullname
        {
            get
            {
                return fbName;
            }
        }

        public int Level
        {
            get
            {
                return level;
            }
        }

        public string ProfileImageLink
        {
            get
            {
                // Always null, since this message carries no image link. IFBUserProfile callers
                // must handle null here.
                return null;
            }
        }
        #endregion
    }
}
