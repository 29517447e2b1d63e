using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.RewardedVideoAds
{
    [ProtoContractTemplate]
    public class RewardedVideoAdsRewardPlacementToSequenceDictionaryMessage : ProtobufDictionary<string, RewardedVideoAdsRewardPlacementToSequenceMessage>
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

    [ProtoContract]
    public class UserRewardedVideoAdsRewardSequenceDataMessage : ProtobufMessage
    {
    }
}
