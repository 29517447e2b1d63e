/*
 * Cell change event for fertilizing a building. It stores a CellChangeEventMessage built from the
 * cell id, together with a prorated cost. The plain change-event header is reached through that
 * cell message.
 */
using UnityEngine;
using ProtoBuf;
using Belsavel.Core.Protobuf;
using Belsavel.Core;
using Belsavel.CellBoard;

namespace Belsavel.Core.ChangeEvents
{
    using Belsavel.Core.Global;

    [ProtoContract]
    public class FertilizeBuildingChangeEventMessage : ProtobufMessage, IChangeEvent, ICellChangeEvent, ISerializableByteArray
    {
        public CellChangeEventMessage CellChangeEventMessage { get { return cellChangeEventMessage; } }
        /// <summary>
        /// This reads through cellChangeEventMessage. It throws a NullReferenceException if the
        /// object came from the parameterless constructor and field 1 was never filled.
        /// </summary>
        public ChangeEventMessage ChangeEventMessage { get { return cellChangeEventMessage.ChangeEventMessage; } }

        public FertilizeBuildingChangeEventMessage()
        {
            
        }
        
        public FertilizeBuildingChangeEventMessage(ulong cellId, int proratedFertilizedCost) : this()
        {
            cellChangeEventMessage = new CellChangeEventMessage(cellId);
            this.proratedFertilizedCost = proratedFertilizedCost;
        }

        [ProtoMember(1, IsRequired = true)]
        public CellChangeEventMessage cellChangeEventMessage;

        [ProtoMember(2)]
        public int proratedFertilizedCost;
    }
}
