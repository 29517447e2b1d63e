/*
 * Defines the timed-order tracking record and its tracker. Callers fill a TimedOrderTrackData and
 * send it, and the tracker turns it into a list of six strings in the order given by
 * SchemaKeyArray. Null strings are replaced, so every row has all six fields.
 */
using System;
using System.Collections.Generic;
using Belsavel.Game;

namespace Belsavel.JalneLio
{
    public class TimedOrderTrackData : JalneLioTrackData
    {
        public string FeatureName { get; set; }
        public string ChannelName { get; set; }
        public string ViewName { get; set; }
        public string Action { get; set; }
        public int Id { get; set; }
        public int OrderSetDifficulty { get; set; }
    }

    public class TimedOrderTracker : JalneLioTracker
    {
        #region Constant Defintions

        public const string CAT_TIMED_ORDER = "com.belsavel.prod.timed_order";
        public const string FEATURENAME_STANDARD = "StandardTimedOrder";

        #endregion

        public override bool UseExtendedTrackId
        {
            get { return true; }
        }

        #region JalneLioTracker overrides

        public override Type TrackDataClass
        {
            get { return typeof(TimedOrderTrackData); }
        }

        /// <summary>
        /// A new list is built on every read. Its order must stay in step with
        /// ConstructArrayWithTrackData.
        /// </summary>
        public override List<string> SchemaKeyArray
        {
            get
            {
                List<string> logData = new List<string>();

                logData.Add("FeatureName");
                logData.Add("ChannelName");
                logData.Add("ViewName");
                logData.Add("Action");
                logData.Add("Id");
                logData.Add("OrderSetDifficulty");

                return logData;
            }
        }

        public override List<string> ConstructArrayWithTrackData(JalneLioTrackData trackingData)
        {
            TimedOrderTrackData trackData = trackingData as TimedOrderTrackData;

            if (trackData == null)
            {
                // Data of any other type produces an empty row rather than an error.
                return new List<string>();
            }

            // Example: FeatureName null, ChannelName "BoardTaps", ViewName "TimedOrderCell",
            // Action "Click", Id 5 and difficulty unset give StandardTimedOrder, BoardTaps,
            // TimedOrderCell, Click, 5, 0. The state tap handlers never set FeatureName or
            // OrderSetDifficulty, so their rows always carry the default name and 0.
            List<string> trackArr = new List<string>
            { 
                trackData.FeatureName != null ? trackData.FeatureName : FEATURENAME_STANDARD,
                trackData.ChannelName != null ? trackData.ChannelName : string.Empty,                
                trackData.ViewName != null ? trackData.ViewName : string.Empty,
                trackData.Action != null ? trackData.Action : string.Empty,
                trackData.Id.ToString(),
                trackData.OrderSetDifficulty.ToString()
			};
			return trackArr;
		}
		#endregion

	}
}
