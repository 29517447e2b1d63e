/*
 * Bundles the rewarded video ad settings: identity strings, bucket and condition group ids, view
 * limiters, and two dictionaries keyed toward reward sequences.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Belsavel.RewardedVideoAds {
[System.Serializable]
[ProtoContract]
public class RewardedVideoAdsConfigMessage : Belsavel.Core.Protobuf.ProtobufMessage {
    [ProtoMember(1)]
    public string appId;

    [ProtoMember(2)]
    public string clientSecurityToken;

    [ProtoMember(3)]
    public string userId;

    [ProtoMember(4)]
    public int bucketId;

    [ProtoMember(5)]
    public int conditionGroupId;

    /// <summary>
    /// Several limiters can be listed. With protobuf-net, a null list and an empty list both write
    /// no entries.
    /// </summary>
    [ProtoMember(6)]
    public List<RewardedVideoAdsLimiterMessage> limiter;

    [ProtoMember(7)]
    public RewardedVideoAdsRewardSequenceIdToSequenceDictionaryMessage sequences;

    [ProtoMember(8)]
    public RewardedVideoAdsRewardPlacementToSequenceDictionaryMessage placements;
}
}
