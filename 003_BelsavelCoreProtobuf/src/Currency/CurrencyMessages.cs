using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Currency
{
    [ProtoContractTemplate]
    public class GameCurrencyExchangeRateList : ProtobufList<GameCurrencyExchangeRateMessage>
    {
    }

    [ProtoContractTemplate]
    public class GameCurrencyListMessage : ProtobufList<GameCurrencyMessage>
    {
    }

    [ProtoContractTemplate]
    public class UserGameCurrencyCapListMessage : ProtobufList<UserGameCurrencyCapMessage>
    {
    }

    [ProtoContractTemplate]
    public class UserGameCurrencyListMessage : ProtobufList<GameCurrencyAmountMessage>
    {
    }

    [ProtoContract]
    public class GameCurrencyAmountMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class GameCurrencyExchangeRateMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class GameCurrencyMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class UserGameCurrencyCapMessage : ProtobufMessage
    {
    }
}
