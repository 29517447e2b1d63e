/*
 * One step of a reward sequence: its sequence, its position, and what it grants.
 */
using ProtoBuf;

namespace Belsavel.RewardedVideoAds {
[System.Serializable]
[ProtoContract]
public class RewardedVideoAdsRewardSequenceEntryMessage : Belsavel.Core.Protobuf.ProtobufMessage {
    [ProtoMember(1)]
    public int sequenceId;

    [ProtoMember(2)]
    public int sequenceIndex;

    /// <summary>
    /// A plain string, separate from the ItemRewardType enum.
    /// </summary>
    [ProtoMember(3)]
    public string rewardType;

    [ProtoMember(4)]
    public int rewardId;

    [ProtoMember(5)]
    public int quantity;
}
}
