/*
 * Passes when no quest ids are configured, since a null or empty array matches anything. Otherwise
 * it passes when at least one configured id is active in the datasource.
 */
using Belsavel.Core;

namespace Belsavel.Game
{
	public class ActiveQuestIdsCriterion<T> : ICriterion<T>
        where T : IQuestActiveDatasource
	{
        private int[] _activeQuests;

        public ActiveQuestIdsCriterion(int[] activeQuests)
		{
            _activeQuests = activeQuests;
		}

        #region ICriterion implementation

        public bool IsCriterionMet(T activeQuestsDatasource)
        {
            if(_activeQuests == null || _activeQuests.Length <= 0)
            {
                return true;
            } else
            {
    			for (var i = 0; i < _activeQuests.Length; i++) 
    			{
    				// Returns on the first active id, so the order of ids only changes how many
    				// lookups are made.
    				if (activeQuestsDatasource.IsActiveQuest(_activeQuests[i])) 
    				{
    					return true;
    				}
                }
    		}
			
			return false;
		}
        #endregion
    }
}
