/*
 * Links a placement within a bucket to the reward sequence it uses, which is identified by
 * sequenceId.
 */
using ProtoBuf;

namespace Belsavel.RewardedVideoAds {
[System.Serializable]
[ProtoContract]
public class RewardedVideoAdsRewardPlacementToSequenceMessage : Belsavel.Core.Protobuf.ProtobufMessage {
    [ProtoMember(1)]
    public int bucketId;

    [ProtoMember(2)]
    public int placementId;

    [ProtoMember(3)]
    public int sequenceId;
}
}
