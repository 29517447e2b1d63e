using Belsavel.UI;

namespace Belsavel.Game
{
	/// <summary>
	/// What the quest screens' QuestUIManager does for the quest actions, until the screens area
	/// brings in Game/QuestUIManager.cs (delete this file then): it opens the quest dialog.
	/// </summary>
	public class QuestUIManager : global::Singleton<QuestUIManager>
	{
		public void ShowQuestUI(int selectedQuestId = -1)
		{
			ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableDialog>("QuestDialog", dialog => dialog.Show());
		}
	}
}
