/*
 * Declares item contracts, built mostly from template containers. A grant schedule is a list of
 * grants at thresholds, and schedules are keyed by int. The user's scheduled grants nest two
 * int-keyed maps down to one message per threshold. The file also holds item dictionaries and
 * lists, cell board item lists, board and item summaries, parts, storage items, and an entity map
 * with object values.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Items
{
    [ProtoContractTemplate]
    public class ItemGrantScheduleMessage : ProtobufList<ItemGrantsAtThresholdMessage>
    {
    }

    /// <summary>
    /// Each value is itself a template list, so a lookup by int yields a whole schedule of
    /// threshold grants.
    /// </summary>
    [ProtoContractTemplate]
    public class ItemGrantSchedulesMessage : ProtobufDictionary<int, ItemGrantScheduleMessage>
    {
    }

    [ProtoContractTemplate]
    public class UserScheduledItemGrantsMessage : ProtobufDictionary<int, UserScheduledItemGrantsPerScheduleMessage>
    {
    }

    [ProtoContractTemplate]
    public class UserScheduledItemGrantsPerScheduleMessage : ProtobufDictionary<int, UserScheduledItemGrantPerThresholdMessage>
    {
    }

    [ProtoContractTemplate(true)]
    public class EntityDictionaryMessage : ProtobufDictionary<int, object>
    {
    }

    [ProtoContractTemplate]
    public class ItemDictionaryMessage : ProtobufDictionary<int, ItemMessage>
    {
    }

    [ProtoContractTemplate]
    public class CellBoardItemListMessage : ProtobufList<CellBoardItemMessage>
    {
    }

    [ProtoContractTemplate]
    public class ItemListMessage : ProtobufList<ItemMessage>
    {
    }

    [ProtoContract]
    public class BoardItemSummariesMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class BoardItemSummaryMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class ItemGrantsAtThresholdMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class ItemPartMessage : ProtobufMessage
    {
    }

    /// <summary>
    /// How many of each item the user has on their other boards.
    /// </summary>
    [ProtoContract]
    public class ItemSummariesMessage : ProtobufMessage
    {
        /// <summary>
        /// A message field absent from the data stays null rather than becoming an empty map.
        /// </summary>
        [ProtoMember(1)]
        public IntToIntDictionaryMessage otherBoardsItemCount;

        /// <summary>
        /// Reads as 0 when the field is absent from the data.
        /// </summary>
        [ProtoMember(2)]
        public int rewardedMasteryStars;
    }

    [ProtoContract]
    public class StorageItemMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class UserScheduledItemGrantPerThresholdMessage : ProtobufMessage
    {
    }
}
