/*
 * Declares gate contracts: template lists of gates and of gate progress, and their two element
 * messages, neither of which declares members of its own.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Gate
{
    [ProtoContractTemplate]
    public class GateListMessage : ProtobufList<GateMessage>
    {
    }

    [ProtoContractTemplate]
    public class GateProgressListMessage : ProtobufList<GateProgressMessage>
    {
    }

    [ProtoContract]
    public class GateMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class GateProgressMessage : ProtobufMessage
    {
    }
}
