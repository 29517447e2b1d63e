using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Social
{
    [ProtoContract]
    public class AppRequestInfoMessage : ProtobufMessage
    {
    }
}
