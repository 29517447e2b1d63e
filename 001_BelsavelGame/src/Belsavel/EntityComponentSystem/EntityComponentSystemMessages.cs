using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.EntityComponentSystem
{
    [ProtoContract]
    public class ItemRequirementComponentMessage : ProtobufMessage
    {
    }
}
