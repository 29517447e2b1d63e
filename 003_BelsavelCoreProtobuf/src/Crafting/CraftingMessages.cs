/*
 * Declares the craft dictionary, an int-keyed template map whose values are typed object.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Crafting
{
    [ProtoContractTemplate(true)]
    public class CraftDictionaryMessage : ProtobufDictionary<int, object>
    {
    }

}
