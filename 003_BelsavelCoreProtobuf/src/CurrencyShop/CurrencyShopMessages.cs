/*
 * Declares the coin package dictionary, an int-keyed template map with object values.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.CurrencyShop
{
    [ProtoContractTemplate(true)]
    public class CoinPackageDictionaryMessage : ProtobufDictionary<int, object>
    {
    }
}
