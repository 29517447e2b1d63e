using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.API
{
    /// <summary>
    /// How a call went: success, the error when it failed, and the session token the server hands
    /// out.
    /// </summary>
    [ProtoContract]
    public class CallResultMessage : ProtobufMessage
    {
        public CallResultMessage()
        {
        }

        [ProtoMember(1)]
        public bool success;

        [ProtoMember(2)]
        public ErrorMessage error;

        [ProtoMember(3)]
        public bool forceConnectionErrorDialog;

        [ProtoMember(4, Name = "sessionToken")]
        public string SessionToken { get; set; }
    }
}
