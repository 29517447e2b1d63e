using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.ChangeEvents
{
    [ProtoContract]
    public class AddCellChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class AddExperienceChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class AddWallDecoChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class BuyAllConstructablePartsChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class BuyAllItemsChangeEventMessage : ProtobufMessage
    {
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

    [ProtoContract]
    public class GrantRewardedVideoAdsRewardChangeEventMessage : ProtobufMessage
    {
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

    [ProtoContract]
    public class MoveCellChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class MoveWallDecoChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class NotificationSettingsChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class PassGateChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class PlaceGroundTileChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class PuzzleHintsChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class QuestCompleteChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class QuestTaskChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class ReachGateChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class ShownPackChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class SkipQuestTaskChangeEventMessage : ProtobufMessage
    {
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

    [ProtoContract]
    public class StoreCellChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class StoreWallDecoChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class TapOnCellChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class TrackerChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class UnstoreCellChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class UnstoreWallDecoChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class UpgradeCellChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class UsedSpaceTrackingChangeEventMessage : ProtobufMessage
    {
    }
}
