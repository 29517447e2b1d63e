/*
 * Protobuf dictionary from Int32 keys to object values, declared with the template attribute flag
 * set to true.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;
using System;

namespace Belsavel.Game
{
    [Serializable]
    [ProtoContractTemplate(true)]
    public class CityHallLevelDictionaryMessage : ProtobufDictionary<Int32, object>
    {
        public CityHallLevelDictionaryMessage() { }
    }
}
