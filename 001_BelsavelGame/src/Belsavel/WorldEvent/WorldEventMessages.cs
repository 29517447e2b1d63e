using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.WorldEvent
{
    /// <summary>
    /// A world event: the item it collects, the counts at which the user wins its rewards, and
    /// when it runs (its rewards can be won until endRewardTime).
    /// </summary>
    [ProtoContract]
    public class WorldEventMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public string name;

        [ProtoMember(3)]
        public int itemId;

        [ProtoMember(4)]
        public string headerImageName;

        [ProtoMember(5)]
        public string backgroundImageName;

        [ProtoMember(6)]
        public string subHeaderText;

        [ProtoMember(7)]
        public string descriptionText;

        [ProtoMember(8)]
        public int[] userThresholds;

        [ProtoMember(9)]
        public WorldEventItemRewardMessage[] userRewards;

        [ProtoMember(10)]
        public long startTime;

        [ProtoMember(11)]
        public long endRewardTime;
    }
}
