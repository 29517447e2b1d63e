/*
 * Declares two protobuf-serializable dictionaries keyed by Int32. One holds AppItemLootMessage
 * values and the other holds AppTimedOrderSetBalloonDistributionsMessage values; each adds only a
 * parameterless constructor.
 */
using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
[Serializable]
[ProtoContractTemplate()]
public class AppItemLootDictionaryMessage : ProtobufDictionary<Int32, AppItemLootMessage>
{
    public AppItemLootDictionaryMessage() {}
}
}

namespace Belsavel.Game
{
[Serializable]
[ProtoContractTemplate()]
public class AppTimedOrderSetBalloonDistributionsDictionaryMessage : ProtobufDictionary<Int32, AppTimedOrderSetBalloonDistributionsMessage>
{
    public AppTimedOrderSetBalloonDistributionsDictionaryMessage() {}
}
}
