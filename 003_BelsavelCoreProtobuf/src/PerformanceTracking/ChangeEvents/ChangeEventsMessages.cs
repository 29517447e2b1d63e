/*
 * Declares performance tracking contracts: load time events, diagnostics, stall samples and a
 * tracking change event, none of which has members of its own.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.PerformanceTracking.ChangeEvents
{
    [ProtoContract]
    public class LoadTimeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class PerformanceDiagnosticsMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class PerformanceTrackingChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class StallSampleMessage : ProtobufMessage
    {
    }
}
