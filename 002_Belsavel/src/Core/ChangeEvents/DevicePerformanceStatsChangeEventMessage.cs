/*
 * Change event reporting device performance stats as integers: average frame rate, frame rate
 * deviation, zoom level and number of samples.
 */
using UnityEngine;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.ChangeEvents
{
    using Belsavel.PerformanceTracking.Data;
    using Belsavel.Core.Global;

    [ProtoContract]
    public class DevicePerformanceStatsChangeEventMessage : ProtobufMessage, IChangeEvent, ISerializableByteArray
    {
        public DevicePerformanceStatsChangeEventMessage()
        {
            // The header is created in the parameterless constructor itself. So it exists both for
            // events built in code and before deserialization overwrites field 1.
            ChangeEventMessage = new ChangeEventMessage();
        }   

        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { set; get; }

        [ProtoMember(2)]
        public int averageFrameRate;

        [ProtoMember(3)]
        public int frameRateDeviation;

        [ProtoMember(4)]
        public int zoomLevel;

        [ProtoMember(5)]
        public int numberOfSamples;
    }
}
