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

    [ProtoContract]
    public class UserDefinedNodeMessage : ProtobufMessage
    {
    }
}
