/*
 * Turns rewards into currency-amount messages: one CurrencyReward becomes one amount message, and
 * a list becomes a group message with one amount per currency reward, kept in list order and with
 * requireAll set to true.
 */
namespace Belsavel.Currency
{
    using System.Collections.Generic;
    using Belsavel.Rewards;
    using Belsavel.S8Linq;

    public static class CurrencyRewardFactory
    {
        public static GameCurrencyAmountMessage MakeCurrencyAmountMessage(CurrencyReward reward)
        {
            return new GameCurrencyAmountMessage(reward.CurrencyId, reward.Amount);
        }

        public static GameCurrencyAmountGroupMessage MakeCurrencyAmountGroupMessage(IList<IReward> rewards)
        {
            // Entries that are not CurrencyReward are dropped before the group is built, so a list
            // of three rewards with one currency reward among them gives a one-entry group.
            var currencyRewards = rewards.GetWhereEnumerable(reward => reward is CurrencyReward).Select(reward => reward as CurrencyReward);
            return MakeCurrencyAmountGroupMessage(currencyRewards);
        }

        public static GameCurrencyAmountGroupMessage MakeCurrencyAmountGroupMessage(IList<CurrencyReward> rewards)
        {
            var message = new GameCurrencyAmountGroupMessage();
            message.requireAll = true;
            message.currencyAmounts = new GameCurrencyAmountMessage[rewards.Count];
            for (var i = 0; i < rewards.Count; ++i)
            {
                message.currencyAmounts[i] = MakeCurrencyAmountMessage(rewards[i]);
            }
            return message;
        }
    }
}
