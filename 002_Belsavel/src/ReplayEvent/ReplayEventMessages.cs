/*
 * Collection templates for replay events: reward components keyed by int, help text lines, and
 * leaderboard users. Each one maps through the inherited keys and values arrays or the values
 * array alone.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.ReplayEvent
{
    [ProtoContractTemplate]
    public class ReplayEventRewardTierDictionaryMessage : ProtobufDictionary<int, Belsavel.EntityComponentSystem.RewardComponentMessage>
    {
    }

    [ProtoContractTemplate]
    public class ReplayEventDisplayInfoHelpListMessage : ProtobufList<string>
    {
    }

    [ProtoContractTemplate]
    public class ReplayEventLeaderboardUserListMessage : ProtobufList<ReplayEventLeaderboardUserMessage>
    {
    }
}
