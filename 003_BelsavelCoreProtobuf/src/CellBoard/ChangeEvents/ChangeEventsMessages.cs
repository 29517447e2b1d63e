/*
 * Models the start of an expansion as a change event. The id constructor gives it a new
 * ChangeEventMessage header and the expansion id. The parameterless one, used when deserializing,
 * leaves the header null until field 1 is read.
 */
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard.ChangeEvents
{
    /// <summary>
    /// The user starts an expansion.
    /// </summary>
    [ProtoContract]
    public class AddExpansionChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        public AddExpansionChangeEventMessage()
        {
        }

        public AddExpansionChangeEventMessage(int expansionId) : this()
        {
            ChangeEventMessage = new ChangeEventMessage();
            this.expansionId = expansionId;
        }

        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { get; set; }

        [ProtoMember(2)]
        public int expansionId;
    }
}
