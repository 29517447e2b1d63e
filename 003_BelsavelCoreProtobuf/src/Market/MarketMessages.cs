/*
 * Declares the category slot dictionary, an int-keyed template map with object values.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Market
{
    [ProtoContractTemplate(true)]
    public class CategorySlotDictionaryMessage : ProtobufDictionary<int, object>
    {
    }
}
