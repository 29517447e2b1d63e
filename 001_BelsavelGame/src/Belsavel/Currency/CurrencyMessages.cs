/*
 * Currency amounts and costs as the server sends them: a single favor cost, and a group of
 * currency-and-amount pairs with a requireAll flag.
 */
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
        [ProtoMember(1)]
        public GameCurrencyAmountMessage[] currencyAmounts;

        [ProtoMember(2)]
        public bool requireAll;
    }

    [ProtoContract]
    public class GameCurrencyAmountMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int currencyId;

        /// <summary>
        /// Held as a long, so amounts outside int range still fit.
        /// </summary>
        [ProtoMember(2)]
        public long amount;

        public GameCurrencyAmountMessage()
        {
        }

        /// <summary>
        /// Sets both fields when an amount is built in code.
        /// </summary>
        public GameCurrencyAmountMessage(int currencyId, long amount)
        {
            this.currencyId = currencyId;
            this.amount = amount;
        }
    }
}
