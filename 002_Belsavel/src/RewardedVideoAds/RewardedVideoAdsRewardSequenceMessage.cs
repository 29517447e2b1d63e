/*
 * A reward sequence made of an id, a cooldown and its entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Belsavel.RewardedVideoAds {
[System.Serializable]
[ProtoContract]
public class RewardedVideoAdsRewardSequenceMessage : Belsavel.Core.Protobuf.ProtobufMessage {
    [ProtoMember(1)]
    public int sequenceId;

    [ProtoMember(2)]
    public int cooldown;

    /// <summary>
    /// List order survives serialization, although each entry also carries its own sequenceIndex.
    /// </summary>
    [ProtoMember(3)]
    public List<RewardedVideoAdsRewardSequenceEntryMessage> rewards;
}
}
