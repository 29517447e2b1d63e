/*
 * Per-user ad state: progress keyed by reward sequence, plus the int timestamps of videos already
 * seen.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Belsavel.RewardedVideoAds {
[System.Serializable]
[ProtoContract]
public class RewardedVideoAdsUserViewsMessage : Belsavel.Core.Protobuf.ProtobufMessage {
    [ProtoMember(1)]
    public UserRewardedVideoAdsRewardSequenceDictionaryMessage sequences;

    [ProtoMember(2)]
    public List<int> seenVideoTimestamps;
}
}
