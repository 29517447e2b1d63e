/*
 * Declares an int-keyed template map of out-of-energy promotions and the promotion message, which
 * has no members of its own.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Energy
{
    [ProtoContractTemplate]
    public class OutOfEnergyPromotionDictionaryMessage : ProtobufDictionary<int, OutOfEnergyPromotionMessage>
    {
    }

    [ProtoContract]
    public class OutOfEnergyPromotionMessage : ProtobufMessage
    {
    }
}
