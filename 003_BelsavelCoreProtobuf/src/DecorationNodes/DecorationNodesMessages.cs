/*
 * Declares two template lists of decoration nodes: one whose elements are typed object, and one of
 * node types.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.DecorationNodes
{
    [ProtoContractTemplate(true)]
    public class DecorationNodeListMessage : ProtobufList<object>
    {
    }

    [ProtoContractTemplate]
    public class DecorationNodeTypeListMessage : ProtobufList<DecorationNodeTypeMessage>
    {
    }
}
