using System;
using System.Collections.Generic;
using System.Globalization;

namespace Belsavel.JalneLio
{
	/// <summary>
	/// What the player does on the quest screens: where they came from (Channel), the screen
	/// (View), the action and its result, the quest, its place in the list and the list's length,
	/// and the gems spent.
	/// </summary>
	public class QuestTrackData : JalneLioTrackData
	{
		public string Channel { get; set; }
		public string View { get; set; }
		public string Action { get; set; }
		public string Result { get; set; }
		public int QuestId { get; set; }
		public int Position { get; set; }
		public int QuestCount { get; set; }
		public int GemsSpent { get; set; }
	}

	public class QuestTracker : JalneLioTracker
	{
		public const string CAT_QUEST = "com.belsavel.prod.quest";

		public override Type TrackDataClass
		{
			get { return typeof(QuestTrackData); }
		}

		public override List<string> SchemaKeyArray
		{
			get { return new List<string> { "Channel", "View", "Action", "Result", "QuestId", "Position", "QuestCount", "GemsSpent" }; }
		}

		public override List<string> ConstructArrayWithTrackData(JalneLioTrackData trackingData)
		{
			var data = (QuestTrackData)trackingData;
			return new List<string> { data.Channel ?? string.Empty, data.View ?? string.Empty, data.Action ?? string.Empty, data.Result ?? string.Empty,
				data.QuestId.ToString(CultureInfo.InvariantCulture), data.Position.ToString(CultureInfo.InvariantCulture),
				data.QuestCount.ToString(CultureInfo.InvariantCulture), data.GemsSpent.ToString(CultureInfo.InvariantCulture) };
		}
	}
}
