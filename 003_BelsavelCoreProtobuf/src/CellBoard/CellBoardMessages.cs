using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;
using Belsavel.Game;
using UnityEngine;

namespace Belsavel.CellBoard
{
    [ProtoContractTemplate]
    public class CTAInfoMessage : ProtobufDictionary<int, string>
    {
    }

    [ProtoContractTemplate(true)]
    public class ExpansionDictionaryMessage : ProtobufDictionary<int, object>
    {
    }

    [ProtoContractTemplate]
    public class UserExpansionDictionaryMessage : ProtobufDictionary<int, UserExpansionMessage>
    {
    }

    [ProtoContractTemplate]
    public class UserItemDictionaryMessage : ProtobufDictionary<int, UserItemMessage>
    {
    }

    /// <summary>
    /// The user's board: its cells, its starting area (x, z, width, height on the server grid), the
    /// expansions the user opened, the stored items, the ground and the walls.
    /// </summary>
    [ProtoContract]
    public class BoardMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public List<AppCellMessage> cells;

        [ProtoMember(2)]
        public string description;

        [ProtoMember(3)]
        public Vector3Message position;

        [ProtoMember(4)]
        public int x;

        [ProtoMember(5)]
        public int z;

        [ProtoMember(6)]
        public int width;

        [ProtoMember(7)]
        public int height;

        [ProtoMember(8)]
        public UserExpansionDictionaryMessage userExpansions;

        [ProtoMember(9)]
        public UserItemDictionaryMessage userItems;

        [ProtoMember(10)]
        public GroundMessage ground;

        [ProtoMember(11)]
        public WallFeatureMessage walls;

        [ProtoMember(12)]
        public List<int> userPurchasedItems;

        [ProtoMember(13)]
        public List<int> userUnlockedItems;
    }

    [ProtoContract]
    public class CitizenMessage : ProtobufMessage
    {
    }

    /// <summary>
    /// A block of ground tiles at x, z of the server grid, width tiles along x and height along z;
    /// tileIds holds the tile item ids row by row along x. Blocks of an expansion show once it is
    /// complete.
    /// </summary>
    [ProtoContract]
    public class GroundBlockMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int expansionId;

        [ProtoMember(2)]
        public int x;

        [ProtoMember(3)]
        public int z;

        [ProtoMember(4)]
        public int width;

        [ProtoMember(5)]
        public int height;

        [ProtoMember(6)]
        public List<int> tileIds;

        public int GetNumTilesX()
        {
            return width;
        }

        public int GetNumTilesZ()
        {
            return height;
        }

        public int GetTileId(int tileX, int tileZ)
        {
            return tileIds[tileX * height + tileZ];
        }

        public void SetTileId(int tileX, int tileZ, int tileId)
        {
            tileIds[tileX * height + tileZ] = tileId;
        }

        /// <summary>
        /// The block's place on the board, whose x runs along the server grid's z.
        /// </summary>
        public Vector3 GetPosition()
        {
            return new Vector3(z, 0, x);
        }

        public bool IsExpansion()
        {
            return expansionId > 0;
        }
    }

    [ProtoContract]
    public class GroundMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public List<GroundBlockMessage> groundBlocks;
    }

    /// <summary>
    /// An expansion the user opened: it matures at matureTime and is done once finished.
    /// </summary>
    [ProtoContract]
    public class UserExpansionMessage : ProtobufMessage
    {
        public enum UserExpansionState
        {
            IN_PROGRESS,
            DONE,
        }

        [ProtoMember(1)]
        public int expansionId;

        [ProtoMember(2)]
        public long matureTime;

        [ProtoMember(3)]
        public int state;

        public UserExpansionState ExpansionState
        {
            get { return (UserExpansionState)state; }
            set { state = (int)value; }
        }
    }

    [ProtoContract]
    public class WallDecorationMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int itemId;
    }

    [ProtoContract]
    public class WallFeatureMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public List<WallMessage> walls;
    }

    /// <summary>
    /// A wall tile at x, z of the server grid, turned rotation degrees, with its decoration if any.
    /// The board (client) runs x along the server's z and z along the server's x.
    /// </summary>
    [ProtoContract]
    public class WallMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int itemId;

        [ProtoMember(2)]
        public float x;

        [ProtoMember(3)]
        public float z;

        [ProtoMember(4)]
        public float rotation;

        [ProtoMember(5)]
        public WallDecorationMessage decoration;

        public float ServerX
        {
            get { return x; }
        }

        public float ServerZ
        {
            get { return z; }
        }

        public float ClientX
        {
            get { return z; }
        }

        public float ClientZ
        {
            get { return x; }
        }

        public int RoundedClientX
        {
            get { return Mathf.RoundToInt(ClientX); }
        }

        public int RoundedClientZ
        {
            get { return Mathf.RoundToInt(ClientZ); }
        }

        public Vector3 Position
        {
            get { return new Vector3(ClientX, 0, ClientZ); }
        }
    }
}
