using Belsavel.JalneLio;

namespace Belsavel.Game
{
	/// <summary>
	/// Logs what the player does on the quest screens.
	/// </summary>
	public static class AppQuestUtils
	{
		/// <summary>
		/// How the player reached the quest screen (the HUD's button, or a quest popup), for the
		/// logs that follow.
		/// </summary>
		public static string EntryChannel = "HUD";

		public static void LogQuest(string channel, string view, string action, string result, int questId, int position, int questCount, int gemsSpent = 0)
		{
			QuestTrackData trackData = S8Logger.Instance.GetTrackDataWithCategory<QuestTrackData>(QuestTracker.CAT_QUEST);
			if (trackData == null)
			{
				return;
			}
			trackData.Channel = channel;
			trackData.View = view;
			trackData.Action = action;
			trackData.Result = result;
			trackData.QuestId = questId;
			trackData.Position = position;
			trackData.QuestCount = questCount;
			trackData.GemsSpent = gemsSpent;
			trackData.Send();
		}
	}
}
