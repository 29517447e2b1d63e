/*
 * Change event naming one gift by id. The header is created in its only constructor.
 */
using UnityEngine;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.ChangeEvents
{
    using Belsavel.PerformanceTracking.Data;
    using Belsavel.Core.Global;

    [ProtoContract]
    public class DynamicNoticeGiftChangeEventMessage : ProtobufMessage, IChangeEvent, ISerializableByteArray
    {
        /// <summary>
        /// The only constructor requires a gift id and always creates the header alongside it.
        /// </summary>
        public DynamicNoticeGiftChangeEventMessage(int giftId)
        {
            ChangeEventMessage = new ChangeEventMessage();
            this.giftId = giftId;
        }

        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { set; get; }

        [ProtoMember(2)]
        public int giftId;
    }
}
