/*
 * Names a protobuf dictionary from int keys to reward-tier dictionaries and adds no members.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;


namespace Belsavel.ReplayEvent
{
[System.Serializable]
[ProtoContractTemplate]
public class ReplayEventLeaderboardRewardsMessage : ProtobufDictionary<int, ReplayEventRewardTierDictionaryMessage>{

}
}
