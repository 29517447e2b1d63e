/*
 * Puzzle item rewards, sent through ProtobufList's single repeated values field. The reward type
 * declares no fields.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Puzzle
{
    [ProtoContractTemplate]
    public class PuzzleItemRewardListMessage : ProtobufList<PuzzleItemRewardMessage>
    {
    }

    [ProtoContract]
    public class PuzzleItemRewardMessage : ProtobufMessage
    {
    }
}
