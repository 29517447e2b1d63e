using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard.ChangeEvents
{
    [ProtoContract]
    public class AddExpansionChangeEventMessage : ProtobufMessage
    {
    }
}
