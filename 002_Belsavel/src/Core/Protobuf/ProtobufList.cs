using ProtoBuf;

namespace Belsavel.Core.Protobuf
{
    /// <summary>
    /// Base of the list templates: one repeated field, values, mapped by the model for each
    /// [ProtoContractTemplate] subclass.
    /// </summary>
    public abstract class ProtobufList<T> : ProtobufMessage
    {
        [ProtoMember(1)]
        public T[] values;

        protected ProtobufList()
        {
        }
    }
}
