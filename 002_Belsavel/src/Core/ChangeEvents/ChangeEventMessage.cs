using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.ChangeEvents
{
    /// <summary>
    /// The header of every change event: when it happened and the change event version it was
    /// made against.
    /// </summary>
    [ProtoContract]
    public class ChangeEventMessage : ProtobufMessage
    {
        public ChangeEventMessage()
        {
        }

        [ProtoMember(1)]
        public long time;

        [ProtoMember(2)]
        public uint version;
    }
}
