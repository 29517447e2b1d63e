using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.GameContext
{
    [ProtoContractTemplate]
    public class AppStringsMessage : ProtobufDictionary<string, string>
    {
    }

    [ProtoContractTemplate]
    public class SharedQuestProgressMapMessage : ProtobufDictionary<int, QuestProgressMessage>
    {
    }

    [ProtoContractTemplate]
    public class FacebookFriendPlayingGameDictionaryMessage : ProtobufDictionary<string, FacebookFriendPlayingGameMessage>
    {
    }

    [ProtoContractTemplate]
    public class QuestDictionaryMessage : ProtobufDictionary<int, QuestMessage>
    {
    }

    [ProtoContract]
    public class GameSettingsMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class GiftMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class NewsMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class NotificationSettingsMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class PuzzleUserInfoMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class QuestMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class QuestProgressMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class QuestCriterionMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class QuestTaskMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class ReceivedRequestMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class SoundSettingsMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class UserProgressMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class UserSettingsMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class InstalledBinaryListMessage : ProtobufMessage
    {
    }
}
