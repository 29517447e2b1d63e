/*
 * Passes only when strictly more than the given interval has passed since the datasource's last
 * seen time, measured against TimeUtils.Now.
 */
using Belsavel.Core;

namespace Belsavel.Game
{
	public class LastSeenTimeCriterion<T> : ICriterion<T>
        where T : ILastSeenTimeDatasource
	{
		private int _minSeenTimeInterval;

		public LastSeenTimeCriterion(int minSeenTimeInterval) 
		{
			_minSeenTimeInterval = minSeenTimeInterval;
		}

        #region ICriterion implementation

		public bool IsCriterionMet(T lastSeen)
		{
			return TimeUtils.Now - lastSeen.LastSeenTime > _minSeenTimeInterval;
		}
		#endregion
	}
}
