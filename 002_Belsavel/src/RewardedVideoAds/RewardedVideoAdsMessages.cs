using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.RewardedVideoAds
{
    [ProtoContractTemplate]
    public class RewardedVideoAdsRewardPlacementToSequenceDictionaryMessage : ProtobufDictionary<int, RewardedVideoAdsRewardPlacementToSequenceMessage>
    {
    }

    [ProtoContractTemplate]
    public class RewardedVideoAdsRewardSequenceIdToSequenceDictionaryMessage : ProtobufDictionary<int, RewardedVideoAdsRewardSequenceMessage>
    {
    }

    [ProtoContractTemplate]
    public class UserRewardedVideoAdsRewardSequenceDictionaryMessage : ProtobufDictionary<int, UserRewardedVideoAdsRewardSequenceDataMessage>
    {
    }

    /// <summary>
    /// How far the user has come through a reward sequence: the index of the last entry given, and
    /// when the sequence last started from its first entry.
    /// </summary>
    [ProtoContract]
    public class UserRewardedVideoAdsRewardSequenceDataMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int lastSequenceIndex;

        [ProtoMember(2)]
        public int startTimestamp;
    }
}
