/*
 * Turns the seconds left until maturity into a speedup price. The price is 0 when maturity is zero
 * or less, or when the remaining time is at or under the configured free threshold. Otherwise it
 * is the square root of the remaining minutes, rounded up, times a configured multiplier, and
 * never below a configured minimum.
 */
using System;
using UnityEngine;
using Belsavel.Core;
using Belsavel.Game;

namespace Belsavel.Currency
{
	public class AppCurrencyConverter : ICurrencyConverter
	{
	    public AppCurrencyConverter()
	    {
	    }

	    public int ProratedFertilizeCost(int maturity, int baseFertilizeCost, int secondsToMaturity, int timeInterval = 1)
	    {
	        if (maturity <= 0)
	        {
                return 0;
	        }

	        if (secondsToMaturity <= GameContextModel<AppConstantsMessage, AppConstants>.Instance.FreeSpeedupThreshold)
	        {
	            return 0;
	        }

	        // Example: 125 seconds is 2.08 minutes, which rounds up to 3. The square root of 3 is
	        // about 1.73, so a multiplier of 10 gives 17 before the minimum is applied.
	        int roundedMinutes = (int)Mathf.Ceil(secondsToMaturity / 60.0f);
	        float sqrtMinutes = 0;
	        if (roundedMinutes > 0)
	        {
	            sqrtMinutes = Mathf.Sqrt(roundedMinutes);
	        }
	        double speedupMultiplier = GameContextModel<AppConstantsMessage, AppConstants>.Instance.SpeedupMultiplier;
            int minSpeedupPrice = GameContextModel<AppConstantsMessage, AppConstants>.Instance.MinSpeedupPrice;
	        return Mathf.Max((int)System.Math.Round(sqrtMinutes * speedupMultiplier), minSpeedupPrice);
	    }
	}
}
