/*
 * Protobuf change event that carries an expansion id and a prorated fertilize cost. Both sit
 * beside a shared ChangeEventMessage header in field 1.
 */
using ProtoBuf;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using Belsavel.Core.ChangeEvents;

namespace Belsavel.CellBoard.ChangeEvents
{
    using Belsavel.Core.Global;

    [ProtoContract]
    public class FertilizeExpansionChangeEventMessage : ProtobufMessage, IChangeEvent, ISerializableByteArray
    {
        /// <summary>
        /// This constructor leaves ChangeEventMessage null. It stays null until deserialization
        /// sets the required field 1.
        /// </summary>
        public FertilizeExpansionChangeEventMessage()
        {
            
        }

        public FertilizeExpansionChangeEventMessage(int expansionId, int proratedFertilizeCost) : this()
        {
            // Only this constructor creates the header, so events built in code always have one.
            ChangeEventMessage = new ChangeEventMessage();
            this.expansionId = expansionId;
            this.proratedFertilizeCost = proratedFertilizeCost;
        }

        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { set; get; }

        [ProtoMember(2)]
        public int expansionId;

        [ProtoMember(3)]
        public int proratedFertilizeCost;
    }
}
