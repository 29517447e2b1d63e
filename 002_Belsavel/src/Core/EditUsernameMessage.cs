/*
 * API request for the setUserName call, carrying the new username and a favor cost. The
 * constructor fills the required header with the call name and sets ct to "b".
 */
using UnityEngine;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core
{
    using Belsavel.Core.API;
    using Belsavel.Core.Global;

    [ProtoContract]
    public class EditUsernameMessage : ProtobufMessage, IAPIRequest, ISerializableByteArray
    {
        public EditUsernameMessage()
        {
            RequestMessage = new RequestMessage("setUserName");
            RequestMessage.ct = "b";
        }

        [ProtoMember(1, Name = "requestMessage", IsRequired = true)]
        public RequestMessage RequestMessage { get; set; }
        
        [ProtoMember(2)]
        public string username;
        
        [ProtoMember(3)]
        public int favorCost;
    }
}
