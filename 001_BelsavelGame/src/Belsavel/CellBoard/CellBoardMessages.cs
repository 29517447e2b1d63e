using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// A cell of the board: its item at x, z of the server grid, turned rotation degrees. startTime
    /// is when its building matures; flags mark it locked, under construction or in preparation.
    /// </summary>
    [ProtoContract]
    public class CellMessage : ProtobufMessage
    {
        public const int kLockedFlag = 1;
        public const int kUnderConstructionFlag = 2;
        public const int kInPreparationFlag = 4;

        [ProtoMember(1)]
        public ulong cellId;

        [ProtoMember(2)]
        public int itemId;

        [ProtoMember(3)]
        public int x;

        [ProtoMember(4)]
        public int z;

        [ProtoMember(5)]
        public int rotation;

        [ProtoMember(6)]
        public long startTime;

        [ProtoMember(7)]
        public int flags;

        [ProtoMember(8)]
        public float artOffsetY;
    }

    [ProtoContract]
    public class UserItemMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int itemId;

        [ProtoMember(2)]
        public int count;
    }
}
