using System.Collections.Generic;

namespace Belsavel.Game
{
	/// <summary>
	/// Lets the quest-complete slider pop up once for each quest while the game runs, however many
	/// times the quest's completion is heard.
	/// </summary>
	public class QuestCompletePopupSliderSuppresser : Singleton<QuestCompletePopupSliderSuppresser>
	{
		private readonly HashSet<int> _poppedUp = new HashSet<int>();

		public bool ShouldPopupSlider(int questId)
		{
			return _poppedUp.Add(questId);
		}
	}
}
