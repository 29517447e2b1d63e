/*
 * The sign of the ratio sets the direction. A positive ratio needs population progress to lead
 * star progress by at least the ratio. A negative ratio needs star progress to lead by its
 * absolute value. Zero always passes.
 */
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.Game
{
	public class PopulationMasteryStarRatioCriterion<T> : ICriterion<T>
		where T : IPopulationMasteryStarDatasource
	{
		private float _populationToMasteryStarRatio;

		public PopulationMasteryStarRatioCriterion(float populationToMasteryStarRatio)
		{
			_populationToMasteryStarRatio = populationToMasteryStarRatio;
		}

		#region ICriterion implementation

		public bool IsCriterionMet(T ratioDatasource)
		{
			var populationProgress = ratioDatasource.PopulationProgress();
			var starProgress = ratioDatasource.MasteryStarProgress();
			if (_populationToMasteryStarRatio > 0)
			{
				// Example: a ratio of 0.2 with population 0.7 and stars 0.4 gives a lead of 0.3,
				// which passes.
				return populationProgress - starProgress >= _populationToMasteryStarRatio;
			}
			else if (_populationToMasteryStarRatio < 0)
			{
				return starProgress - populationProgress >= Mathf.Abs(_populationToMasteryStarRatio);
			}
			return true;
		}

		#endregion
	}
}
