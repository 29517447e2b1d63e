/*
 * Describes the coin flow tracking category: its track data type, seven schema keys, and how a
 * CoinFlowTrackData becomes a row of strings. ConstructArrayWithTrackData must add values in the
 * same order as SchemaKeyArray. Null strings become empty, and Amount and Coins are written with
 * ToString.
 */
using System.Collections.Generic;
using System;

namespace Belsavel.JalneLio
{
	public class CoinFlowTracker : JalneLioTracker
	{
		public const string CAT_COIN_FLOWS = "com.belsavel.prod.coin_flows";

		public CoinFlowTracker()
		{
		}
		
		public override Type TrackDataClass
		{
			get { return typeof(CoinFlowTrackData); }
		}

		public override List<string> SchemaKeyArray
		{
			get
			{
				var list = new List<string>();
				list.Add("Channel");
				list.Add("Action");
				list.Add("ItemId");
				list.Add("ItemId2");
				list.Add("Name");
				list.Add("Amount");
				list.Add("Coins");
				return list;
			}
		}

		public override bool UseExtendedTrackId { get { return true; } }

		public override List<string> ConstructArrayWithTrackData(JalneLioTrackData trackingData)
		{
			// The direct cast throws InvalidCastException if the track data is of another type.
			var data = (CoinFlowTrackData)trackingData;
			var dataArray = new List<string>();
			dataArray.Add(data.Channel != null ? data.Channel : string.Empty);
			dataArray.Add(data.Action != null ? data.Action : string.Empty);
			dataArray.Add(data.ItemId != null ? data.ItemId : string.Empty);
			dataArray.Add(data.ItemId2 != null ? data.ItemId2 : string.Empty);
			dataArray.Add(data.Name != null ? data.Name : string.Empty);
			dataArray.Add(data.Amount.ToString());
			dataArray.Add(data.Coins.ToString());
			return dataArray;
		}
	}
}
