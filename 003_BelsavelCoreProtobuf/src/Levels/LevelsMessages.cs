/*
 * Declares level contracts: int-keyed template maps of level data and level progress, leaderboard
 * maps of friends and of levels, their element messages, a leaderboard message and an unlock-all
 * message. None of the messages declares members of its own.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Levels
{
    /// <summary>
    /// Keyed by string, unlike the other maps here, which are all keyed by int.
    /// </summary>
    [ProtoContractTemplate]
    public class LevelsLeaderboardFriendMapMessage : ProtobufDictionary<string, LevelsLeaderboardFriendMessage>
    {
    }

    [ProtoContractTemplate]
    public class LevelsLeaderboardLevelMapMessage : ProtobufDictionary<int, LevelsLeaderboardLevelMessage>
    {
    }

    [ProtoContractTemplate]
    public class LevelDataDictionaryMessage : ProtobufDictionary<int, LevelDataMessage>
    {
    }

    [ProtoContractTemplate]
    public class LevelProgressDictionaryMessage : ProtobufDictionary<int, LevelProgressMessage>
    {
    }

    [ProtoContract]
    public class LevelDataMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class LevelProgressMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class LevelsLeaderboardFriendMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class LevelsLeaderboardLevelMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class LevelsLeaderboardMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class UnlockAllLevelsMessage : ProtobufMessage
    {
    }
}
