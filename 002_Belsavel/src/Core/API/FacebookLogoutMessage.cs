/*
 * API request for the facebookLogout call. It carries only the required RequestMessage header,
 * whose call name and ct value of "b" are set in the constructor.
 */
using UnityEngine;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.API
{
    using Belsavel.Core.Global;

    [ProtoContract]
    public class FacebookLogoutMessage : ProtobufMessage, IAPIRequest, ISerializableByteArray
    {
        public FacebookLogoutMessage()
        {
            RequestMessage = new RequestMessage("facebookLogout");
            RequestMessage.ct = "b";
        }

        [ProtoMember(1, Name = "requestMessage", IsRequired = true)]
        public RequestMessage RequestMessage { get; set; }
    }
}
