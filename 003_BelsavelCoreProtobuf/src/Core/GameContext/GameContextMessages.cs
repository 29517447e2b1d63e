using System.Collections.Generic;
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

    /// <summary>
    /// A quest of the catalogue: its tasks, what completing it gives, and whether the quest list
    /// shows it.
    /// </summary>
    [ProtoContract]
    public class QuestMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public List<QuestTaskMessage> tasks;

        [ProtoMember(3)]
        public QuestRewardsMessage rewards;

        [ProtoMember(4)]
        public bool isVisible;
    }

    /// <summary>
    /// The user's progress on a started quest: the count reached on each task, by task index.
    /// </summary>
    [ProtoContract]
    public class QuestProgressMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int questId;

        [ProtoMember(2)]
        public List<int> progress;

        [ProtoMember(3)]
        public bool isComplete;

        [ProtoMember(4)]
        public bool isNew;

        public int GetProgressForTaskIndex(int taskIndex)
        {
            return progress != null && taskIndex < progress.Count ? progress[taskIndex] : 0;
        }

        public void SetProgressForTaskIndex(int taskIndex, int value)
        {
            progress = progress ?? new List<int>();
            while (progress.Count <= taskIndex)
            {
                progress.Add(0);
            }
            progress[taskIndex] = value;
        }
    }

    /// <summary>
    /// What an item must be to count for a task; a field left 0 accepts any value.
    /// </summary>
    [ProtoContract]
    public class QuestCriterionMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int itemId;

        [ProtoMember(2)]
        public int category;

        [ProtoMember(3)]
        public int subCategory;
    }

    /// <summary>
    /// A task of a quest: its kind (a QuestTaskType value), the count to reach, the items that
    /// count, the gems that skip it and the command of its "GO" button.
    /// </summary>
    [ProtoContract]
    public class QuestTaskMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int taskIndex;

        [ProtoMember(2)]
        public int type;

        [ProtoMember(3)]
        public int target;

        [ProtoMember(4)]
        public List<QuestCriterionMessage> criteria;

        [ProtoMember(5)]
        public int skipCost;

        [ProtoMember(6)]
        public string action;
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
