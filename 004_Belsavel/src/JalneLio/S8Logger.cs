using System;
using System.Collections.Generic;
using Belsavel.Stubs;

namespace Belsavel.JalneLio
{
	/// <summary>
	/// The game's analytics logger: each category is registered with its tracker; track data are
	/// taken by category, filled and sent to the JalneLio service as the row the tracker makes.
	/// </summary>
	public class S8Logger : Singleton<S8Logger>
	{
		private readonly Dictionary<string, JalneLioTracker> _trackers = new Dictionary<string, JalneLioTracker>();

		public void RegisterTracker(string category, JalneLioTracker tracker)
		{
			_trackers[category] = tracker;
		}

		/// <summary>
		/// New track data of the category; null, so that nothing is sent, when no tracker of that
		/// data is registered for it.
		/// </summary>
		public T GetTrackDataWithCategory<T>(string category) where T : JalneLioTrackData, new()
		{
			JalneLioTracker tracker;
			if (!_trackers.TryGetValue(category, out tracker) || tracker.TrackDataClass != typeof(T))
			{
				return null;
			}
			return new T { Category = category };
		}

		internal void Send(JalneLioTrackData trackData)
		{
			JalneLioTracker tracker = _trackers[trackData.Category];
			JalneLioService.Track(trackData.Category, tracker.SchemaKeyArray, tracker.ConstructArrayWithTrackData(trackData));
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
			Singleton<S8Logger>.Instance.Send(this);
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

	/// <summary>
	/// Tracker for the purchase funnel category; the schema keys and the row built for each step
	/// stay in the same order.
	/// </summary>
	public class JalneLioIAPTracker : JalneLioTracker
	{
		public const string CAT_IAP = "com.belsavel.prod.iapv2";

		public override Type TrackDataClass
		{
			get { return typeof(JalneLioIAPTrackData); }
		}

		public override List<string> SchemaKeyArray
		{
			get
			{
				return new List<string> { "Channel", "ViewName", "Action", "Status", "IsFunnelStart", "PackagesSurfaced", "ItemId", "PackageName",
					"CurrencyCost", "ErrorInfo", "TargetItemId", "ViewDetail" };
			}
		}

		public override List<string> ConstructArrayWithTrackData(JalneLioTrackData trackingData)
		{
			var data = (JalneLioIAPTrackData)trackingData;
			return new List<string>
			{
				data.Channel ?? string.Empty, data.ViewName ?? string.Empty, data.Action ?? string.Empty, data.Status ?? string.Empty,
				data.IsFunnelStart.ToString(), data.PackagesSurfaced == null ? string.Empty : string.Join(",", data.PackagesSurfaced),
				data.ItemId.ToString(), data.PackageName ?? string.Empty, data.CurrencyCost.ToString(), data.ErrorInfo ?? string.Empty,
				data.TargetItemId.ToString(), data.ViewDetail ?? string.Empty
			};
		}
	}
}
