using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.DecorationNodes
{
    [ProtoContract]
    public class DecorationNodeTypeEntryMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public uint weight;
    }
}
