using System;
using System.Collections.Generic;

namespace Belsavel.JalneLio
{
	/// <summary>
	/// The game's analytics logger: track data are taken by category, filled and sent. No
	/// analytics service is reached from here, so what is sent is kept in memory.
	/// </summary>
	public class S8Logger : Singleton<S8Logger>
	{
		public readonly List<JalneLioTrackData> SentTrackData = new List<JalneLioTrackData>();

		public T GetTrackDataWithCategory<T>(string category) where T : JalneLioTrackData, new()
		{
			return new T { Category = category };
		}
	}

	/// <summary>
	/// What the records of a category hold: their class, the columns of a row, and the row made
	/// from a record.
	/// </summary>
	public abstract class JalneLioTracker
	{
		public abstract Type TrackDataClass { get; }

		public abstract List<string> SchemaKeyArray { get; }

		public virtual bool UseExtendedTrackId
		{
			get { return false; }
		}

		public abstract List<string> ConstructArrayWithTrackData(JalneLioTrackData trackingData);
	}

	/// <summary>
	/// One analytics record of a category.
	/// </summary>
	public class JalneLioTrackData
	{
		public string Category { get; set; }

		public void Send()
		{
			Singleton<S8Logger>.Instance.SentTrackData.Add(this);
		}
	}

	/// <summary>
	/// One step of a purchase funnel.
	/// </summary>
	public class JalneLioIAPTrackData : JalneLioTrackData
	{
		public string Channel { get; set; }
		public string ViewName { get; set; }
		public string Action { get; set; }
		public string Status { get; set; }
		public bool IsFunnelStart { get; set; }
		public List<string> PackagesSurfaced { get; set; }
		public int ItemId { get; set; }
		public string PackageName { get; set; }
		public int CurrencyCost { get; set; }
		public string ErrorInfo { get; set; }
		public int TargetItemId { get; set; }
		public string ViewDetail { get; set; }
	}
}
