using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.WorldEvent.ChangeEvents
{
    [ProtoContract]
    public class BuyWorldEventResourceChangeEventMessage : ProtobufMessage
    {
    }
}
