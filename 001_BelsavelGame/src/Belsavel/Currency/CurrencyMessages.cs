using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Currency
{
    [ProtoContract]
    public class CostMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int favorCost;
    }

    [ProtoContract]
    public class GameCurrencyAmountGroupMessage : ProtobufMessage
    {
    }
}
