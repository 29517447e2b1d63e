/*
 * Declares the tile and tile slot contracts, neither of which has members.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Puzzle
{
    [ProtoContract]
    public class TileMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class TileSlotMessage : ProtobufMessage
    {
    }
}
