/*
 * The direction a wall runs: Horizontal is 0 and Vertical is 1.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard
{
    public enum WallOrientation
    {
        Horizontal,
        Vertical,
    }
}
