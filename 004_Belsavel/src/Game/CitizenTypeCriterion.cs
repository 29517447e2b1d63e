using Belsavel.Core;

namespace Belsavel.Game
{
	public class CitizenTypeCriterion<T> : ICriterion<T>
		where T : ICitizenTypeDatasource
	{
		private int _citizenType;

		public CitizenTypeCriterion(int citizenType) 
		{
			_citizenType = citizenType;
		}

        #region ICriterion implementation

		/// <summary>
		/// Exact match on the citizen type.
		/// </summary>
		public bool IsCriterionMet(T citizenTypeDatasource)
		{
			return _citizenType == citizenTypeDatasource.CitizenType;
		}
		
		#endregion
	}
}
