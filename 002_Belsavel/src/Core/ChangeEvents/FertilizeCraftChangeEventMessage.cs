/*
 * Cell change event for fertilizing a craft at one cell. It carries only a CellChangeEventMessage
 * built from the cell id and exposes that message's header as its own.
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
    public class FertilizeCraftChangeEventMessage : ProtobufMessage, IChangeEvent, ICellChangeEvent, ISerializableByteArray
    {
        public CellChangeEventMessage CellChangeEventMessage { get { return cellChangeEventMessage; } }
        /// <summary>
        /// This goes through cellChangeEventMessage, which is null after the parameterless
        /// constructor until deserialization sets field 1.
        /// </summary>
        public ChangeEventMessage ChangeEventMessage { get { return cellChangeEventMessage.ChangeEventMessage; } }

        public FertilizeCraftChangeEventMessage()
        {
            
        }

        public FertilizeCraftChangeEventMessage(ulong cellId) : this()
        {
            cellChangeEventMessage = new CellChangeEventMessage(cellId);
        }

        [ProtoMember(1, IsRequired = true)]
        public CellChangeEventMessage cellChangeEventMessage;
    }
}
