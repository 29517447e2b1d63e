/*
 * Declares five protobuf collection wrappers: four lists and one Int32-keyed dictionary of
 * TrainStationDataMessage. Each adds only a parameterless constructor to ProtobufList or
 * ProtobufDictionary. The app item list is in Belsavel.Game.Items, and the rest are in
 * Belsavel.Game.
 */
using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;
using Belsavel.Game.Items;

namespace Belsavel.Game.Items
{
[Serializable]
[ProtoContractTemplate()]
public class AppItemListMessage : ProtobufList<AppItemMessage>
{
    public AppItemListMessage() {}
}
}

namespace Belsavel.Game
{
[Serializable]
[ProtoContractTemplate()]
public class AppLootDropListMessage : ProtobufList<AppLootDropMessage>
{
    public AppLootDropListMessage() {}
}
}

namespace Belsavel.Game
{
[Serializable]
[ProtoContractTemplate()]
public class CitizenResponseListMessage : ProtobufList<CitizenResponseMessage>
{
    public CitizenResponseListMessage() {}
}
}

namespace Belsavel.Game
{
[Serializable]
[ProtoContractTemplate()]
public class TrainStationDataDictionaryMessage : ProtobufDictionary<Int32, TrainStationDataMessage>
{
    public TrainStationDataDictionaryMessage() {}
}
}

namespace Belsavel.Game
{
[Serializable]
[ProtoContractTemplate()]
public class ProgressionHintListMessage : ProtobufList<ProgressionHintMessage>
{
    public ProgressionHintListMessage() {}
}
}
