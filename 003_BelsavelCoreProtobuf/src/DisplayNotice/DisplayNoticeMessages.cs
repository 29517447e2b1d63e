/*
 * Declares notice contracts for bundle packs, daily bonuses, mandatory notices, value packs and
 * the rate-this-game prompt, plus a change event for declining that prompt. None of them declares
 * members of its own.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.DisplayNotice
{
    [ProtoContract]
    public class BundlePackNoticeMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class DailyBonusNoticeMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class MandatoryNoticeMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class RateThisGameDeclinedChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class RateThisGameNoticeMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class ValuePackNoticeMessage : ProtobufMessage
    {
    }
}
