using System.Collections.Generic;
using ProtoBuf;

namespace Belsavel.Core.Protobuf
{
    /// <summary>
    /// Base of the dictionary templates. Callers use data; on the wire it goes as two parallel
    /// arrays, keys and values, which the model maps for each [ProtoContractTemplate] subclass.
    /// </summary>
    public abstract class ProtobufDictionary<K, V> : ProtobufMessage
    {
        public Dictionary<K, V> data;

        [ProtoMember(1)]
        public K[] keys;

        [ProtoMember(2)]
        public V[] values;

        protected ProtobufDictionary()
        {
            data = new Dictionary<K, V>();
        }

        protected ProtobufDictionary(Dictionary<K, V> data)
        {
            this.data = data ?? new Dictionary<K, V>();
        }

        [ProtoBeforeSerialization]
        public void BeforeSerialization()
        {
            keys = new K[data.Count];
            values = new V[data.Count];
            data.Keys.CopyTo(keys, 0);
            data.Values.CopyTo(values, 0);
        }

        [ProtoBeforeDeserialization]
        public void BeforeDeserialization()
        {
            keys = null;
            values = null;
        }

        [ProtoAfterDeserialization]
        public void AfterDeserialization()
        {
            data = data ?? new Dictionary<K, V>();
            int count = keys == null || values == null ? 0 : System.Math.Min(keys.Length, values.Length);
            for (int i = 0; i < count; ++i)
            {
                data[keys[i]] = values[i];
            }
        }
    }
}
