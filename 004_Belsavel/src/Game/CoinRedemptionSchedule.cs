/*
 * Exposes the loaded message's int-to-int dictionary, which AppCoinPackage reads as minimum level
 * mapped to redemption basis.
 */
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using System.Collections.Generic;

namespace Belsavel.Game
{
    public class CoinRedemptionSchedule : GameContextModel<IntToIntDictionaryMessage, CoinRedemptionSchedule>
    {
		public Dictionary<int, int> Schedule 
		{
			get 
			{
				return this.Data.data;
			}
		}
	}
}
