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
    /// A quest of the catalogue: its tasks, what completing it gives, whether the quest list
    /// shows it, and what its screens show (title, icon, intro, conversation, details, reward);
    /// a quest with an end time (Unix seconds) is limited in time.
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

        [ProtoMember(5)]
        public string title;

        [ProtoMember(6)]
        public string icon;

        [ProtoMember(7)]
        public IntroViewMessage introView;

        [ProtoMember(8)]
        public IllustrationViewMessage[] illustrationViews;

        [ProtoMember(9)]
        public DetailsViewMessage detailsView;

        [ProtoMember(10)]
        public RewardViewMessage rewardView;

        [ProtoMember(11)]
        public long endTime;

        [ProtoMember(12)]
        public bool isFeatured;

        [ProtoMember(13)]
        public bool isRecurring;

        [ProtoMember(14)]
        public bool isCrossPromo;
    }

    /// <summary>
    /// The user's progress on a started quest: the count reached on each task, by task index,
    /// whether it is new to the user, and whether its completion was shown.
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

        [ProtoMember(5)]
        public bool seenComplete;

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
    /// count, the gems that skip it, the command of its "GO" button, and what its row shows.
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

        [ProtoMember(7)]
        public string text;

        [ProtoMember(8)]
        public string hint;

        [ProtoMember(9)]
        public string image;

        [ProtoMember(10)]
        public string prefabName;

        [ProtoMember(11)]
        public string actionButtonText;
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
