/*
 * Defines protobuf contracts for change events on the board, walls, ground, quests, purchases,
 * rewarded videos and bundle packs. Every class with fields keeps a header in field 1. Most hold a
 * ChangeEventMessage directly, while the cell events hold a CellChangeEventMessage built from the
 * cell id and reach its ChangeEventMessage through read-only properties. The convenience
 * constructors build that header and copy their arguments unchecked. Parameterless construction
 * leaves the header null in every class but ShownPackChangeEventMessage, so such an instance needs
 * field 1 set or deserialized first. Classes with no members implement no change-event interface.
 */
using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;
using Belsavel.CellBoard;

namespace Belsavel.Core.ChangeEvents
{
    /// <summary>
    /// A bought cell placed on the board at x, z of the server grid, turned rotation degrees.
    /// </summary>
    [ProtoContract]
    public class AddCellChangeEventMessage : ProtobufMessage, ICellChangeEvent
    {
        /// <summary>
        /// Used when no arguments are given, as when deserializing. cellChangeEventMessage stays
        /// null, so the CellChangeEventMessage property returns null and ChangeEventMessage throws
        /// until field 1 is filled.
        /// </summary>
        public AddCellChangeEventMessage()
        {
        }

        /// <summary>
        /// Builds a ready event: a new header from cellId, with x, z, rotation and itemId copied
        /// unchanged. The coordinates are server-grid ones, which are swapped against the board's
        /// as GroundBlockMessage.GetPosition shows, so a board spot (4, 9) is passed as x = 9, z =
        /// 4.
        /// </summary>
        public AddCellChangeEventMessage(ulong cellId, int x, int z, int rotation, int itemId) : this()
        {
            cellChangeEventMessage = new CellChangeEventMessage(cellId);
            this.x = x;
            this.z = z;
            this.rotation = rotation;
            this.itemId = itemId;
        }

        /// <summary>
        /// A public field rather than a property; the two properties at the end of the class only
        /// read it.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public CellChangeEventMessage cellChangeEventMessage;

        [ProtoMember(2)]
        public int x;

        [ProtoMember(3)]
        public int z;

        [ProtoMember(4)]
        public int rotation;

        [ProtoMember(5)]
        public int itemId;

        public CellChangeEventMessage CellChangeEventMessage { get { return cellChangeEventMessage; } }
        /// <summary>
        /// Goes through the cell wrapper, so reading it needs cellChangeEventMessage to be set.
        /// </summary>
        public ChangeEventMessage ChangeEventMessage { get { return cellChangeEventMessage.ChangeEventMessage; } }
    }

    /// <summary>
    /// Declares no fields and implements no change-event interface, unlike the events with data
    /// around it.
    /// </summary>
    [ProtoContract]
    public class AddExperienceChangeEventMessage : ProtobufMessage
    {
    }

    /// <summary>
    /// A bought wall decoration hung on the wall at x, z of the server grid.
    /// </summary>
    [ProtoContract]
    public class AddWallDecoChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        public AddWallDecoChangeEventMessage()
        {
        }

        /// <summary>
        /// Gives each event its own new ChangeEventMessage, so two events never share a header
        /// object, then copies the position, item id and orientation as given.
        /// </summary>
        public AddWallDecoChangeEventMessage(int x, int z, int itemId, WallOrientation orientation) : this()
        {
            ChangeEventMessage = new ChangeEventMessage();
            this.x = x;
            this.z = z;
            this.itemId = itemId;
            this.orientation = orientation;
        }

        /// <summary>
        /// Name labels field 1 only in the schema; the wire carries tag 1. Renaming the property
        /// therefore keeps stored data readable, while changing the tag would not.
        /// </summary>
        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { get; set; }

        [ProtoMember(2)]
        public int x;

        [ProtoMember(3)]
        public int z;

        [ProtoMember(4)]
        public int itemId;

        [ProtoMember(5)]
        public WallOrientation orientation;
    }

    [ProtoContract]
    public class BuyAllConstructablePartsChangeEventMessage : ProtobufMessage
    {
    }

    /// <summary>
    /// Items bought together, each with its quantity, and where the purchase was made.
    /// </summary>
    [ProtoContract]
    public class BuyAllItemsChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        public BuyAllItemsChangeEventMessage()
        {
        }

        /// <summary>
        /// Sets only source. itemIds and quantities stay null and targetItemId stays zero until the
        /// caller assigns them, so an event sent that way lists no items.
        /// </summary>
        public BuyAllItemsChangeEventMessage(int source) : this()
        {
            ChangeEventMessage = new ChangeEventMessage();
            this.source = source;
        }

        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { get; set; }

        [ProtoMember(2)]
        public int source;

        /// <summary>
        /// Paired by position with quantities: itemIds [12, 40] with quantities [3, 1] stands for
        /// three of item 12 and one of item 40, so the two lists need the same length and order.
        /// </summary>
        [ProtoMember(3)]
        public List<int> itemIds;

        [ProtoMember(4)]
        public List<int> quantities;

        [ProtoMember(5)]
        public int targetItemId;
    }

    [ProtoContract]
    public class BuyAndStoreItemChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class BuyItemChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class ChangeEventMessageList : ProtobufMessage
    {
    }

    [ProtoContract]
    public class CompleteExpiredQuestChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class ConnectionErrorChangeEventMessage : ProtobufMessage
    {
    }

    /// <summary>
    /// The reward of a rewarded video watched: the sequence entry given, for which placement and
    /// test bucket.
    /// </summary>
    [ProtoContract]
    public class GrantRewardedVideoAdsRewardChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        public GrantRewardedVideoAdsRewardChangeEventMessage()
        {
        }

        /// <summary>
        /// Copies the four values unchanged into a fresh event. Nothing checks that sequenceIndex
        /// lies inside the sequence or that the placement and bucket exist.
        /// </summary>
        public GrantRewardedVideoAdsRewardChangeEventMessage(int sequenceId, int sequenceIndex, int placement, int bucketId) : this()
        {
            ChangeEventMessage = new ChangeEventMessage();
            this.sequenceId = sequenceId;
            this.sequenceIndex = sequenceIndex;
            this.placement = placement;
            this.bucketId = bucketId;
        }

        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { get; set; }

        [ProtoMember(2)]
        public int sequenceId;

        [ProtoMember(3)]
        public int sequenceIndex;

        [ProtoMember(4)]
        public int placement;

        [ProtoMember(5)]
        public int bucketId;
    }

    [ProtoContract]
    public class HarvestCraftChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class InfiniteEnergyChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class LocalNotificationsCanceledChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class LocalNotificationsScheduledChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class LoginSuccessChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class LootChangeEventMessage : ProtobufMessage
    {
    }

    /// <summary>
    /// A placed cell moved to x, z of the server grid, turned rotation degrees.
    /// </summary>
    [ProtoContract]
    public class MoveCellChangeEventMessage : ProtobufMessage, ICellChangeEvent
    {
        public MoveCellChangeEventMessage()
        {
        }

        /// <summary>
        /// Keeps the cell's own id in the header and carries only the destination x, z and
        /// rotation; the position the cell left is not recorded.
        /// </summary>
        public MoveCellChangeEventMessage(ulong cellId, int x, int z, int rotation) : this()
        {
            cellChangeEventMessage = new CellChangeEventMessage(cellId);
            this.x = x;
            this.z = z;
            this.rotation = rotation;
        }

        [ProtoMember(1, IsRequired = true)]
        public CellChangeEventMessage cellChangeEventMessage;

        [ProtoMember(2)]
        public int x;

        [ProtoMember(3)]
        public int z;

        [ProtoMember(4)]
        public int rotation;

        public CellChangeEventMessage CellChangeEventMessage { get { return cellChangeEventMessage; } }
        public ChangeEventMessage ChangeEventMessage { get { return cellChangeEventMessage.ChangeEventMessage; } }
    }

    /// <summary>
    /// The wall decoration on the wall at x, z of the server grid moved to the wall at newX, newZ.
    /// </summary>
    [ProtoContract]
    public class MoveWallDecoChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        public MoveWallDecoChangeEventMessage()
        {
        }

        /// <summary>
        /// Carries both ends of the move: x, z and orientation give the wall the decoration leaves,
        /// and newX, newZ and newOrientation give the wall it goes to. itemId comes last, so moving
        /// item 300 from (2, 5) to (2, 6) passes 2, 5, the old orientation, 2, 6, the new
        /// orientation and 300.
        /// </summary>
        public MoveWallDecoChangeEventMessage(int x, int z, WallOrientation orientation, int newX, int newZ, WallOrientation newOrientation, int itemId) : this()
        {
            ChangeEventMessage = new ChangeEventMessage();
            this.x = x;
            this.z = z;
            this.orientation = orientation;
            this.newX = newX;
            this.newZ = newZ;
            this.newOrientation = newOrientation;
            this.itemId = itemId;
        }

        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { get; set; }

        [ProtoMember(2)]
        public int x;

        [ProtoMember(3)]
        public int z;

        [ProtoMember(4)]
        public WallOrientation orientation;

        [ProtoMember(5)]
        public int newX;

        [ProtoMember(6)]
        public int newZ;

        [ProtoMember(7)]
        public WallOrientation newOrientation;

        [ProtoMember(8)]
        public int itemId;
    }

    [ProtoContract]
    public class NotificationSettingsChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class PassGateChangeEventMessage : ProtobufMessage
    {
    }

    /// <summary>
    /// A ground tile laid at x, z of the server grid.
    /// </summary>
    [ProtoContract]
    public class PlaceGroundTileChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        public PlaceGroundTileChangeEventMessage()
        {
        }

        /// <summary>
        /// Takes tileId before the position, unlike the cell and wall events, which lead with
        /// coordinates; (7, 3, 4) lays tile 7 at x = 3, z = 4 of the server grid.
        /// </summary>
        public PlaceGroundTileChangeEventMessage(int tileId, int x, int z) : this()
        {
            ChangeEventMessage = new ChangeEventMessage();
            this.tileId = tileId;
            this.x = x;
            this.z = z;
        }

        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { get; set; }

        [ProtoMember(2)]
        public int tileId;

        [ProtoMember(3)]
        public int x;

        [ProtoMember(4)]
        public int z;
    }

    [ProtoContract]
    public class PuzzleHintsChangeEventMessage : ProtobufMessage
    {
    }

    /// <summary>
    /// The user completed the quest and took its rewards.
    /// </summary>
    [ProtoContract]
    public class QuestCompleteChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        public QuestCompleteChangeEventMessage()
        {
        }

        /// <summary>
        /// Holds only the quest id and a new header; the rewards taken are not listed in the event.
        /// </summary>
        public QuestCompleteChangeEventMessage(int questId) : this()
        {
            ChangeEventMessage = new ChangeEventMessage();
            this.questId = questId;
        }

        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { get; set; }

        [ProtoMember(2)]
        public int questId;
    }

    /// <summary>
    /// A quest task reached progress.
    /// </summary>
    [ProtoContract]
    public class QuestTaskChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        public QuestTaskChangeEventMessage()
        {
        }

        /// <summary>
        /// Copies the values unchanged: taskIndex picks the task within questId, and progress is
        /// the amount given, not checked against any target.
        /// </summary>
        public QuestTaskChangeEventMessage(int questId, int taskIndex, int progress) : this()
        {
            ChangeEventMessage = new ChangeEventMessage();
            this.questId = questId;
            this.taskIndex = taskIndex;
            this.progress = progress;
        }

        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { get; set; }

        [ProtoMember(2)]
        public int questId;

        [ProtoMember(3)]
        public int taskIndex;

        [ProtoMember(4)]
        public int progress;
    }

    [ProtoContract]
    public class ReachGateChangeEventMessage : ProtobufMessage
    {
    }

    /// <summary>
    /// The user was shown the bundle pack packId at seenTime (Unix seconds).
    /// </summary>
    [ProtoContract]
    public class ShownPackChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        /// <summary>
        /// The initializer runs on every construction, including the serializer's, so this is the
        /// only event here whose header is non-null without a constructor call. There are no
        /// convenience constructors, so packId and seenTime are set by assignment.
        /// </summary>
        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();

        [ProtoMember(2)]
        public int packId;

        /// <summary>
        /// A long, so Unix seconds past the int range fit; it has the same type as
        /// UserBundlePackMessage.endTime.
        /// </summary>
        [ProtoMember(3)]
        public long seenTime;
    }

    /// <summary>
    /// The user paid favorCost gems to complete a quest task.
    /// </summary>
    [ProtoContract]
    public class SkipQuestTaskChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        public SkipQuestTaskChangeEventMessage()
        {
        }

        /// <summary>
        /// favorCost is stored as the caller gives it; the event does not check it against the
        /// user's gems.
        /// </summary>
        public SkipQuestTaskChangeEventMessage(int questId, int taskIndex, int favorCost) : this()
        {
            ChangeEventMessage = new ChangeEventMessage();
            this.questId = questId;
            this.taskIndex = taskIndex;
            this.favorCost = favorCost;
        }

        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { get; set; }

        [ProtoMember(2)]
        public int questId;

        [ProtoMember(3)]
        public int taskIndex;

        [ProtoMember(4)]
        public int favorCost;
    }

    [ProtoContract]
    public class SoundSettingsChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class StartCraftChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class StartQuestChangeEventMessage : ProtobufMessage
    {
    }

    /// <summary>
    /// A placed cell taken off the board into storage.
    /// </summary>
    [ProtoContract]
    public class StoreCellChangeEventMessage : ProtobufMessage, ICellChangeEvent
    {
        /// <summary>
        /// Parameterless use leaves the header null, so ChangeEventMessage throws until field 1 is
        /// set.
        /// </summary>
        public StoreCellChangeEventMessage()
        {
        }

        /// <summary>
        /// Carries only the cell id; unlike the add and unstore events, no position, rotation or
        /// item id goes with it.
        /// </summary>
        public StoreCellChangeEventMessage(ulong cellId) : this()
        {
            cellChangeEventMessage = new CellChangeEventMessage(cellId);
        }

        [ProtoMember(1, IsRequired = true)]
        public CellChangeEventMessage cellChangeEventMessage;

        public CellChangeEventMessage CellChangeEventMessage { get { return cellChangeEventMessage; } }
        public ChangeEventMessage ChangeEventMessage { get { return cellChangeEventMessage.ChangeEventMessage; } }
    }

    /// <summary>
    /// The wall decoration on the wall at x, z of the server grid taken into storage.
    /// </summary>
    [ProtoContract]
    public class StoreWallDecoChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        public StoreWallDecoChangeEventMessage()
        {
        }

        /// <summary>
        /// Takes the same arguments in the same order as the add and unstore wall events, so the
        /// three differ only in their type; each call makes a new header.
        /// </summary>
        public StoreWallDecoChangeEventMessage(int x, int z, int itemId, WallOrientation orientation) : this()
        {
            ChangeEventMessage = new ChangeEventMessage();
            this.x = x;
            this.z = z;
            this.itemId = itemId;
            this.orientation = orientation;
        }

        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { get; set; }

        [ProtoMember(2)]
        public int x;

        [ProtoMember(3)]
        public int z;

        [ProtoMember(4)]
        public int itemId;

        [ProtoMember(5)]
        public WallOrientation orientation;
    }

    [ProtoContract]
    public class TapOnCellChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class TrackerChangeEventMessage : ProtobufMessage
    {
    }

    /// <summary>
    /// A stored item placed on the board as a cell at x, z of the server grid, turned rotation degrees.
    /// </summary>
    [ProtoContract]
    public class UnstoreCellChangeEventMessage : ProtobufMessage, ICellChangeEvent
    {
        public UnstoreCellChangeEventMessage()
        {
        }

        /// <summary>
        /// Same arguments and field tags as AddCellChangeEventMessage; only the type tells a stored
        /// item being placed from a bought one.
        /// </summary>
        public UnstoreCellChangeEventMessage(ulong cellId, int x, int z, int rotation, int itemId) : this()
        {
            cellChangeEventMessage = new CellChangeEventMessage(cellId);
            this.x = x;
            this.z = z;
            this.rotation = rotation;
            this.itemId = itemId;
        }

        [ProtoMember(1, IsRequired = true)]
        public CellChangeEventMessage cellChangeEventMessage;

        [ProtoMember(2)]
        public int x;

        [ProtoMember(3)]
        public int z;

        [ProtoMember(4)]
        public int rotation;

        [ProtoMember(5)]
        public int itemId;

        public CellChangeEventMessage CellChangeEventMessage { get { return cellChangeEventMessage; } }
        public ChangeEventMessage ChangeEventMessage { get { return cellChangeEventMessage.ChangeEventMessage; } }
    }

    /// <summary>
    /// A stored wall decoration hung on the wall at x, z of the server grid.
    /// </summary>
    [ProtoContract]
    public class UnstoreWallDecoChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        public UnstoreWallDecoChangeEventMessage()
        {
        }

        public UnstoreWallDecoChangeEventMessage(int x, int z, int itemId, WallOrientation orientation) : this()
        {
            ChangeEventMessage = new ChangeEventMessage();
            this.x = x;
            this.z = z;
            this.itemId = itemId;
            this.orientation = orientation;
        }

        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { get; set; }

        [ProtoMember(2)]
        public int x;

        [ProtoMember(3)]
        public int z;

        [ProtoMember(4)]
        public int itemId;

        [ProtoMember(5)]
        public WallOrientation orientation;
    }

    /// <summary>
    /// A placed cell upgraded to another item.
    /// </summary>
    [ProtoContract]
    public class UpgradeCellChangeEventMessage : ProtobufMessage, ICellChangeEvent
    {
        /// <summary>
        /// No constructor fills this, so a new instance has a null header. ChangeEventMessage
        /// throws NullReferenceException until cellChangeEventMessage is assigned or read from
        /// field 1.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public CellChangeEventMessage cellChangeEventMessage;

        /// <summary>
        /// The item the cell becomes; the item it had before is not carried.
        /// </summary>
        [ProtoMember(2)]
        public int newItemId;

        public CellChangeEventMessage CellChangeEventMessage { get { return cellChangeEventMessage; } }
        public ChangeEventMessage ChangeEventMessage { get { return cellChangeEventMessage.ChangeEventMessage; } }
    }

    /// <summary>
    /// Like the other member-less classes here, it declares nothing of its own to serialize and
    /// implements no change-event interface.
    /// </summary>
    [ProtoContract]
    public class UsedSpaceTrackingChangeEventMessage : ProtobufMessage
    {
    }
}
