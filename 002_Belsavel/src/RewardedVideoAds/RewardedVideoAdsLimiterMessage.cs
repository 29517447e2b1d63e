/*
 * One view limit that pairs a count of videos with a span in seconds.
 */
using ProtoBuf;

namespace Belsavel.RewardedVideoAds {
[System.Serializable]
[ProtoContract]
public class RewardedVideoAdsLimiterMessage : Belsavel.Core.Protobuf.ProtobufMessage {

    [ProtoMember(1)]
    public int videos;

    [ProtoMember(2)]
    public int seconds;
}
}
