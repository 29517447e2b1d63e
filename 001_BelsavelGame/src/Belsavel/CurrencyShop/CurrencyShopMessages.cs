using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.CurrencyShop
{
    [ProtoContract]
    public class CoinPackageMessage : ProtobufMessage
    {
    }
}
