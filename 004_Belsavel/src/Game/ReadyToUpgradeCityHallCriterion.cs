/*
 * Passes when both mastery star progress and population progress have reached 1. kEpsilon lets
 * values a hair below 1, caused by float rounding, count as complete.
 */
using Belsavel.Core;

namespace Belsavel.Game
{
	public class ReadyToUpgradeCityHallCriterion<T> : ICriterion<T>
		where T : IPopulationMasteryStarDatasource
	{
		private const float kEpsilon = 0.00001f;

		public ReadyToUpgradeCityHallCriterion()
		{
		}
		
		public bool IsCriterionMet(T populationMasteryStarDatasource)
        {
            return populationMasteryStarDatasource.MasteryStarProgress() >= 1f-kEpsilon &&
				   populationMasteryStarDatasource.PopulationProgress() >= 1f-kEpsilon;
		}
	}
}
