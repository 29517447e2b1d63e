using System.Linq;
using Belsavel.Core;
using Belsavel.Currency;
using Xunit;

namespace Belsavel.Tests
{
    public class EconomyTests
    {
        private static GameCurrencyAmountGroupMessage Amounts(bool requireAll, params long[] idAndAmount)
        {
            return new GameCurrencyAmountGroupMessage
            {
                requireAll = requireAll,
                currencyAmounts = Enumerable.Range(0, idAndAmount.Length / 2)
                    .Select(i => new GameCurrencyAmountMessage((int)idAndAmount[2 * i], idAndAmount[2 * i + 1])).ToArray()
            };
        }

        private static long Balance(int currencyId)
        {
            return CurrencyManager.Instance.GetUserCurrency(currencyId).Amount;
        }

        [Fact]
        public void CurrenciesAreSpentAndGainedWithinTheirCapsAndTheLegacyPathUsesTheUserInfo()
        {
            StartTests.StartGame();
            var manager = CurrencyManager.Instance;

            Assert.True(manager.SpendAllCurrency(new GameCurrencyCost(Amounts(true, 1, 10, 2, 2))));
            Assert.True(manager.GainCurrency(new GameCurrencyReward(Amounts(true, 1, 40, 2, 100))));
            Assert.True(manager.SpendCurrency(100, CurrencyType.Coins));
            manager.AddCurrency(5, CurrencyType.Gems);

            Assert.Equal(50, Balance(1));
            Assert.Equal(103, Balance(2));
            Assert.Equal(2400, UserInfo.Instance.Cash);
            Assert.Equal(45, manager.CurrencyAmount(CurrencyType.FERTILIZE));
        }

        [Fact]
        public void CostsTheUserCannotPayAreRefusedAndLeaveEveryBalance()
        {
            StartTests.StartGame();
            var manager = CurrencyManager.Instance;

            Assert.False(manager.SpendAllCurrency(new GameCurrencyCost(Amounts(true, 1, 10, 2, 6))));
            Assert.False(manager.SpendAllCurrency(new GameCurrencyCost(Amounts(false, 1, 10))));
            Assert.False(manager.SpendCurrency(new GameCurrencyCost(Amounts(true, 1, 10)), 1));
            Assert.False(manager.SpendCurrency(new GameCurrencyCost(Amounts(false, 3, 1)), 3));
            Assert.True(manager.SpendCurrency(new GameCurrencyCost(Amounts(false, 2, 6, 1, 30)), 1));
            Assert.False(manager.GainCurrency(new GameCurrencyReward(Amounts(true, 2, -1))));
            Assert.False(manager.SpendCurrency(2501, CurrencyType.Cash));
            Assert.False(manager.SpendCurrency(-1, CurrencyType.Favor));
            Assert.False(UserGameCurrencyCapMapFactory.GetCapMap().AddToCurrencyCapAmount(new GameCurrencyReward(Amounts(true, 1, 10, 2, -1))));

            Assert.Equal(0, Balance(1));
            Assert.Equal(5, Balance(2));
            Assert.Equal(50, UserGameCurrencyCapMapFactory.GetCapMap().GetCurrencyCapAmount(1));
            Assert.Equal(2500, UserInfo.Instance.Cash);
            Assert.Equal(40, UserInfo.Instance.FavorAmount);
        }
    }
}
