using Belsavel.Core;

namespace Belsavel.Game
{
	public class CityHallLevelCriterion<T> : ICriterion<T>
        where T : ICityHallLevelDatasource
	{
		private int _minCityHallLevel;
        private int _maxCityHallLevel;

		public CityHallLevelCriterion(int minCityHallLevel, int maxCityHallLevel)
		{
			_minCityHallLevel = minCityHallLevel;
            _maxCityHallLevel = maxCityHallLevel;
		}

        #region ICriterion implementation

        /// <summary>
        /// A bound of 0 or less is ignored; for example min 3, max 0 accepts level 3 and above.
        /// </summary>
        public bool IsCriterionMet(T cityHallLevelDatasource)
        {
            var currentCityHallLevel = cityHallLevelDatasource.CityHallLevel;
            if(_maxCityHallLevel > 0 && currentCityHallLevel > _maxCityHallLevel)
            {
                return false;
            }
            
			if(_minCityHallLevel > 0 && currentCityHallLevel < _minCityHallLevel)
            {
                return false;
            }

            return true;
		}
        #endregion
    }
}
