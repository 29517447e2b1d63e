namespace Belsavel.Game
{
	/// <summary>
	/// What the game's criteria read from their subject.
	/// </summary>
	public interface IQuestActiveDatasource
	{
		bool IsActiveQuest(int questId);
	}

	public interface ICitizenTypeDatasource
	{
		int CitizenType { get; }
	}

	public interface ICityHallLevelDatasource
	{
		int CityHallLevel { get; }
	}

	/// <summary>
	/// When the subject was last seen, in Unix seconds.
	/// </summary>
	public interface ILastSeenTimeDatasource
	{
		long LastSeenTime { get; }
	}

	public interface IItemIdDatasource
	{
		int ItemId { get; }
	}

	/// <summary>
	/// How far the population and the mastery stars are towards the next city hall level (1 when
	/// reached).
	/// </summary>
	public interface IPopulationMasteryStarDatasource
	{
		float PopulationProgress();
		float MasteryStarProgress();
	}
}
