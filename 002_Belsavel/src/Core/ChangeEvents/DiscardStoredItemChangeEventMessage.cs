/*
 * Change event for discarding a quantity of one stored item, built around a ChangeEventMessage
 * header.
 */
using UnityEngine;
using ProtoBuf;
using Belsavel.Core.Protobuf;
using Belsavel.Core;
using Belsavel.Core.EventTracking;

namespace Belsavel.Core.ChangeEvents
{
    using Belsavel.PerformanceTracking.Data;
    using Belsavel.Core.Global;

    [ProtoContract]
    public class DiscardStoredItemChangeEventMessage : ProtobufMessage, IChangeEvent, ISerializableByteArray
    {   
        public DiscardStoredItemChangeEventMessage()
        {
            
        }

        /// <summary>
        /// Only this constructor creates the header. The parameterless one leaves it null until
        /// deserialization sets field 1.
        /// </summary>
        public DiscardStoredItemChangeEventMessage(int itemId, int quantity) : this()
        {
            ChangeEventMessage = new ChangeEventMessage();
            this.itemId = itemId;
            this.quantity = quantity;
        }

        /// <summary>
        /// Field 1 gives no Name here, unlike most change events, so the member name is used in its
        /// place. The wire tag stays 1.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { set; get; }

        [ProtoMember(2)]
        public int itemId;

        [ProtoMember(3)]
        public int quantity;
    }
}
