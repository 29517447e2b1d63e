using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.PerformanceTracking.ChangeEvents
{
    /// <summary>
    /// This message keeps track of the fps measured on the client over a sampling interval,
    /// including how the samples are distributed over a set of fps buckets.
    /// </summary>
    [ProtoContract]
    public class FPSSampleMessage : ProtobufMessage
    {
        /// <summary>
        /// This number represents the average FPS over the sampling interval.
        /// </summary>
        [ProtoMember(1)]
        public float fpsAvg;

        /// <summary>
        /// This number represents the standard deviation of the average FPS over the sampling interval.
        /// </summary>
        [ProtoMember(2)]
        public float fpsStdDeviation;

        /// <summary>
        /// This number represents the minimum FPS observed over the sampling interval.
        /// </summary>
        [ProtoMember(3)]
        public float fpsMin;
        
        /// <summary>
        /// This array stores the boundaries of fps buckets.
        /// </summary>
        [ProtoMember(4)]
        public int[] fpsBuckets;

        /// <summary>
        /// This array stores how many samples fall in each bucket.
        /// </summary>
        [ProtoMember(5)]
        public int[] fpsBucketCounts;

        /// <summary>
        /// This array stores the total time in seconds spent in each bucket.
        /// </summary>
        [ProtoMember(6)]
        public float[] fpsBucketTimes;
    }
}
