/*
 * Reward built from a group message, where Configure wraps each amount message in a new
 * GameCurrencyAmount. The single-message constructor first places its message in a one-element
 * group with requireAll set. CreateGameCurrencyReward returns the shared
 * NullCurrencyReward.Instance for a null message instead of building a reward.
 */
using Belsavel.Core;

namespace Belsavel.Currency
{
	public class GameCurrencyReward : ICurrencyReward, IConfigurable<GameCurrencyAmountGroupMessage>
	{
		/// ICurrencyReward Properties
		public ICurrencyAmount[] CurrencyAmounts { get; private set; }

		public GameCurrencyReward (GameCurrencyAmountGroupMessage message)
		{
			Configure (message);
		}

		public GameCurrencyReward (GameCurrencyAmountMessage message)
		{
			var group = new GameCurrencyAmountGroupMessage ();
			group.currencyAmounts = new GameCurrencyAmountMessage[1];
			group.currencyAmounts [0] = message;
			group.requireAll= true;
			Configure (group);
		}

		public static ICurrencyReward CreateGameCurrencyReward (GameCurrencyAmountGroupMessage message)
		{
			// Ensure we have a reward
			if (message == null) {
				return NullCurrencyReward.Instance;
			}
			return new GameCurrencyReward (message);
		}

		public void
		Configure (GameCurrencyAmountGroupMessage message)
		{
			// The message and its currencyAmounts array must be non-null; an empty array gives a
			// reward with no amounts.
			CurrencyAmounts = new ICurrencyAmount[message.currencyAmounts.Length];
			for (int i = 0; i < message.currencyAmounts.Length; i += 1) {
				var amount = new GameCurrencyAmount (message.currencyAmounts [i]);
				CurrencyAmounts [i] = amount;
			}
		}
	}
}
