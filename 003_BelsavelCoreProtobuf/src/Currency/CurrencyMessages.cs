/*
 * Declares currency contracts: template lists of exchange rates, currencies, user caps and user
 * amounts, and the element messages behind them. A currency carries its id, name, image and source
 * item, and a cap pairs a currency id with a long cap amount.
 */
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
    public class GameCurrencyExchangeRateMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class GameCurrencyMessage : ProtobufMessage
    {
        /// <summary>
        /// Tags 1 to 4 identify these fields on the wire, so renumbering them breaks reading data
        /// already written.
        /// </summary>
        [ProtoMember(1)]
        public int currencyId;

        [ProtoMember(2)]
        public string name;

        [ProtoMember(3)]
        public string displayImage;

        /// <summary>
        /// The item (a building) where the currency is earned.
        /// </summary>
        [ProtoMember(4)]
        public int sourceItemId;
    }

    [ProtoContract]
    public class UserGameCurrencyCapMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int currencyId;

        [ProtoMember(2)]
        public long capAmount;

        /// <summary>
        /// Keep this parameterless constructor: once the two-argument one exists, C# adds no
        /// implicit one, and the type model would then set UseConstructor to false and build
        /// instances without running a constructor.
        /// </summary>
        public UserGameCurrencyCapMessage()
        {
        }

        public UserGameCurrencyCapMessage(int currencyId, long capAmount)
        {
            this.currencyId = currencyId;
            this.capAmount = capAmount;
        }
    }
}
