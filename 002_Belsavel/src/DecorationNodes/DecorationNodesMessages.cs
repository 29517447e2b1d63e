using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.DecorationNodes
{
    /// <summary>
    /// One art a node of its type may take: the node id a user's choice names, the prefab, and
    /// its weight among the type's entries.
    /// </summary>
    [ProtoContract]
    public class DecorationNodeTypeEntryMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public uint weight;

        [ProtoMember(2)]
        public int nodeId;

        [ProtoMember(3)]
        public string prefabName;
    }
}
