/*
 * Maps string keys to tracking preference details; the details contract declares no members.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.AppConstants
{
    [ProtoContractTemplate]
    public class TrackingPreferenceMessage : ProtobufDictionary<string, TrackingPreferenceDetailsMessage>
    {
    }

    [ProtoContract]
    public class TrackingPreferenceDetailsMessage : ProtobufMessage
    {
    }
}
