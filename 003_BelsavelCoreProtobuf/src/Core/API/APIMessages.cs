/*
 * Defines protobuf contracts for API requests and responses. Only ApplyChangesMessage and
 * LoginMessage implement IAPIRequest. Each of their constructors builds a RequestMessage from a
 * fixed call name and keeps it in field 1, so every instance starts with that header, including
 * one created while deserializing. The other classes declare no members.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.API
{
    [ProtoContract]
    public class ApplyChangesMessage : ProtobufMessage, IAPIRequest
    {
        public ApplyChangesMessage()
        {
            RequestMessage = new RequestMessage("applyChanges");
        }

        /// <summary>
        /// Field 1 is required and named requestMessage in the schema. Only the tag reaches the
        /// wire, so the property can be renamed without breaking stored data.
        /// </summary>
        [ProtoMember(1, Name = "requestMessage", IsRequired = true)]
        public RequestMessage RequestMessage { get; set; }
    }

    [ProtoContract]
    public class DebugForceSDVUpdateMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class GetGroupDataMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class GetLeaderboardMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class GetNewsMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class GetReplayEventLeaderboardMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class LoginMessage : ProtobufMessage, IAPIRequest
    {
        public LoginMessage()
        {
            RequestMessage = new RequestMessage("login");
        }

        [ProtoMember(1, Name = "requestMessage", IsRequired = true)]
        public RequestMessage RequestMessage { get; set; }
    }

    [ProtoContract]
    public class LoginResponseMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class OrderBoardUpdateTicketsMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class SetDeviceTokenMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class GetInstalledBinaryListMessage : ProtobufMessage
    {
    }
}
