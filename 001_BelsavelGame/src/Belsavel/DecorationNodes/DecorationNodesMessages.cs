using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.DecorationNodes
{
    [ProtoContractTemplate]
    public class UserDefinedNodesMessage : ProtobufList<UserDefinedNodeMessage>
    {
    }

    [ProtoContract]
    public class DecorationNodeMessage : ProtobufMessage
    {
    }

    /// <summary>
    /// The art a user chose for a node of a cell's art: the node's index and the chosen node id.
    /// </summary>
    [ProtoContract]
    public class UserDefinedNodeMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int nodeIndex;

        [ProtoMember(2)]
        public int nodeId;
    }
}
