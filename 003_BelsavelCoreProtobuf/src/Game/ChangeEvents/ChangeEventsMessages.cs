using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
    [ProtoContract]
    public class PlaceWallTileChangeEventMessage : ProtobufMessage
    {
    }
}
