/*
 * Declares the sign-on contracts: request and response pairs for signing in, signing out and
 * fetching a user profile, plus login, network sign-in parameter and profile update messages. None
 * of them declares members of its own.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.SocialSignOn
{
    [ProtoContract]
    public class SocialLoginMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class SocialNetworkSignInParametersMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class SocialSignInMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class SocialSignInResponseMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class SocialSignOutMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class SocialSignOutResponseMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class SocialUserProfileRequestMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class SocialUserProfileResponseMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class UpdateSocialProfileMessage : ProtobufMessage
    {
    }
}
