/*
 * Declares shared container contracts: template dictionaries from string or int keys to asset meta
 * info, int arrays, bools, floats and ints, plus an int array message. When registered with the
 * type model, template types are added without default behaviour, and their public ProtoMember
 * fields, inherited ones included, are mapped by tag.
 */
using ProtoBuf;

namespace Belsavel.Core.Protobuf
{
    [ProtoContractTemplate]
    public class AssetMetaInfoDictionaryMessage : ProtobufDictionary<string, Belsavel.Core.AssetMetaInfoMessage>
    {
    }

    /// <summary>
    /// Using IntArrayMessage as the value lets each int key hold a whole array.
    /// </summary>
    [ProtoContractTemplate]
    public class IntToIntArrayDictionaryMessage : ProtobufDictionary<int, IntArrayMessage>
    {
    }

    [ProtoContractTemplate]
    public class StringToBoolDictionaryMessage : ProtobufDictionary<string, bool>
    {
    }

    [ProtoContractTemplate]
    public class StringToFloatDictionaryMessage : ProtobufDictionary<string, float>
    {
    }

    [ProtoContractTemplate]
    public class StringToIntDictionaryMessage : ProtobufDictionary<string, int>
    {
    }

    [ProtoContract]
    public class IntArrayMessage : ProtobufMessage
    {
    }
}
