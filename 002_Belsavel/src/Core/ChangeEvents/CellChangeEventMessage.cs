using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.ChangeEvents
{
    /// <summary>
    /// The header of a change event on one cell: the change event header and the cell's id.
    /// </summary>
    [ProtoContract]
    public class CellChangeEventMessage : ProtobufMessage
    {
        public CellChangeEventMessage()
        {
        }

        public CellChangeEventMessage(ulong cellId) : this()
        {
            ChangeEventMessage = new ChangeEventMessage();
            this.cellId = cellId;
        }

        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { get; set; }

        [ProtoMember(2)]
        public ulong cellId;
    }
}
