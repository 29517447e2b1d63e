using ProtoBuf;
using Belsavel.Core.Protobuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.CellBoard;
using UnityEngine;

namespace Belsavel.Game.ChangeEvents
{
    /// <summary>
    /// A wall tile put up at x, z of the server grid.
    /// </summary>
    [ProtoContract]
    public class PlaceWallTileChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        public PlaceWallTileChangeEventMessage()
        {
        }

        /// <summary>
        /// Takes the wall's position on the board; the server grid runs x along the board's z.
        /// </summary>
        public PlaceWallTileChangeEventMessage(int itemId, Vector3 position, WallOrientation orientation) : this()
        {
            ChangeEventMessage = new ChangeEventMessage();
            this.itemId = itemId;
            x = Mathf.RoundToInt(position.z);
            z = Mathf.RoundToInt(position.x);
            this.orientation = orientation;
        }

        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { get; set; }

        [ProtoMember(2)]
        public int itemId;

        [ProtoMember(3)]
        public int x;

        [ProtoMember(4)]
        public int z;

        [ProtoMember(5)]
        public WallOrientation orientation;
    }
}
