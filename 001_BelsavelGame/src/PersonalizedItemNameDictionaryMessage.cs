/*
 * Protobuf dictionary from string keys to StringArrayMessage values that adds only a parameterless
 * constructor.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;
using Belsavel.Game.Items;
using System;

namespace Belsavel.Game
{
    [Serializable]
    [ProtoContractTemplate()]
    public class PersonalizedItemNameDictionaryMessage : ProtobufDictionary<String, StringArrayMessage>
    {
        public PersonalizedItemNameDictionaryMessage() { }
    }
}
