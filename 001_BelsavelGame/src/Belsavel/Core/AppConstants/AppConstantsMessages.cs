using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.AppConstants
{
    [ProtoContract]
    public class SharedConstantsMessage : ProtobufMessage
    {
    }
}
