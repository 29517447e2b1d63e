/*
 * Defines the core loop tracking category used by CoreLoopTrackUtils.LogCore. CoreLoopTracker
 * names the data type and the seven schema keys, and turns a CoreLoopTrackData into a row of
 * strings in the same order. CoreLoopTrackData holds the channel, the action and five group
 * fields, which LogCore fills before sending.
 */
using System.Collections.Generic;
using System;

namespace Belsavel.JalneLio
{
	/// <summary>
	/// This class defines the tracking requirements for core loop events.
	/// </summary>
	public class CoreLoopTracker : JalneLioTracker
	{
		public const string CAT_CORE_LOOP = "com.belsavel.prod.core_loop";

		public CoreLoopTracker()
		{
		}
		
		public override Type TrackDataClass
		{
			get { return typeof(CoreLoopTrackData); }
		}

		public override List<string> SchemaKeyArray
		{
			get
			{
				// A new list is built on every get, so editing a returned list leaves the schema
				// unchanged.
				var list = new List<string>();
				list.Add("Channel");
				list.Add("Action");
				list.Add("Group1");
				list.Add("Group2");
				list.Add("Group3");
				list.Add("Group4");
				list.Add("Group5");
				return list;
			}
		}

		public override bool UseExtendedTrackId { get { return true; } }

		public override List<string> ConstructArrayWithTrackData(JalneLioTrackData trackingData)
		{
			// The cast throws if the data is not CoreLoopTrackData. Null fields are sent as empty
			// strings, so every row has seven entries.
			var data = (CoreLoopTrackData)trackingData;
			var dataArray = new List<string>();
			dataArray.Add(data.Channel != null ? data.Channel : string.Empty);
			dataArray.Add(data.Action != null ? data.Action : string.Empty);
			dataArray.Add(data.Group1 != null ? data.Group1 : string.Empty);
			dataArray.Add(data.Group2 != null ? data.Group2 : string.Empty);
			dataArray.Add(data.Group3 != null ? data.Group3 : string.Empty);
			dataArray.Add(data.Group4 != null ? data.Group4 : string.Empty);
			dataArray.Add(data.Group5 != null ? data.Group5 : string.Empty);
			return dataArray;
		}
	}

	/// <summary>
	/// The data associated with a core loop event.
	/// </summary>
	public class CoreLoopTrackData : JalneLioTrackData
	{
		public CoreLoopTrackData()
		{
		}

		/// <summary>
		/// Public setters let LogCore fill each field before calling Send.
		/// </summary>
		public string Channel { get; set; }
		public string Action { get; set; }
		public string Group1 { get; set; }
		public string Group2 { get; set; }
		public string Group3 { get; set; }
		public string Group4 { get; set; }
		public string Group5 { get; set; }
	}
}
