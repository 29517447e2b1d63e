/*
 * A string-to-string dictionary, sent as parallel keys and values arrays.
 */
using ProtoBuf;

namespace Belsavel.Core.Protobuf
{
    [ProtoContractTemplate]
    public class StringToStringDictionaryMessage : ProtobufDictionary<string, string>
    {
    }
}
