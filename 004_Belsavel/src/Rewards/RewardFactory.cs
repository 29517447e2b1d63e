using System.Collections.Generic;
using Belsavel.Currency;
using Belsavel.Game;

namespace Belsavel.Rewards
{
	/// <summary>
	/// What a reward given by the server is: amounts of currencies, and a quantity of an item.
	/// </summary>
	public class RewardDescriptor
	{
		public ICurrencyReward CurrencyReward;
		public int ItemId;
		public int ItemQuantity;
	}

	/// <summary>
	/// Makes the rewards a descriptor describes.
	/// </summary>
	public class RewardFactory
	{
		/// <summary>
		/// One reward for each currency amount, then one for the item, if any.
		/// </summary>
		public List<IReward> MakeRewardsWithDescriptor(RewardDescriptor descriptor)
		{
			var rewards = new List<IReward>();
			if (descriptor.CurrencyReward != null)
			{
				foreach (ICurrencyAmount amount in descriptor.CurrencyReward.CurrencyAmounts)
				{
					rewards.Add(new CurrencyReward(amount.CurrencyId, amount.Amount));
				}
			}
			if (descriptor.ItemId > 0 && descriptor.ItemQuantity > 0)
			{
				rewards.Add(new AppItemReward(descriptor.ItemId, descriptor.ItemQuantity));
			}
			return rewards;
		}
	}

	public static class RewardFactoryManager
	{
		private static readonly RewardFactory _factory = new RewardFactory();

		public static RewardFactory GetFactory()
		{
			return _factory;
		}
	}
}
