/*
 * Declares template lists of replay events and of their progress, and a user leaderboard info
 * message with no members of its own.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.ReplayEvent
{
    [ProtoContractTemplate]
    public class ReplayEventListMessage : ProtobufList<ReplayEventMessage>
    {
    }

    [ProtoContractTemplate]
    public class ReplayEventProgressListMessage : ProtobufList<ReplayEventProgressMessage>
    {
    }

    [ProtoContract]
    public class UserReplayEventLeaderboardInfoMessage : ProtobufMessage
    {
    }
}
