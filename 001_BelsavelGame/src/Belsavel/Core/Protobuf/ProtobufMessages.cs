/*
 * Wire shapes for int-keyed dictionaries and a three-float vector. None of the dictionary classes
 * adds fields: ProtobufDictionary copies data into parallel keys and values arrays before
 * serialization, and rebuilds data from them after deserialization.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Belsavel.Core.Protobuf
{
    [ProtoContractTemplate]
    public class IntToFloatDictionaryMessage : ProtobufDictionary<int, float>
    {
    }

    [ProtoContractTemplate]
    public class IntToIntDictionaryMessage : ProtobufDictionary<int, int>
    {
        public IntToIntDictionaryMessage()
        {
        }

        /// <summary>
        /// The base constructor turns a null dictionary into an empty one.
        /// </summary>
        public IntToIntDictionaryMessage(Dictionary<int, int> data) : base(data)
        {
        }
    }

    [ProtoContractTemplate]
    public class IntToStringArrayDictionaryMessage : ProtobufDictionary<int, StringArrayMessage>
    {
    }

    [ProtoContractTemplate]
    public class IntToStringDictionaryMessage : ProtobufDictionary<int, string>
    {
    }

    [ProtoContract]
    public class StringArrayMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class Vector3Message : ProtobufMessage
    {
        [ProtoMember(1)]
        public float x;

        [ProtoMember(2)]
        public float y;

        [ProtoMember(3)]
        public float z;
    }
}
