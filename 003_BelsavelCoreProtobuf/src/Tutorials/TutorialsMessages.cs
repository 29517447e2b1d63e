using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Tutorials
{
    [ProtoContractTemplate]
    public class UserTutorialProgressDictionaryMessage : ProtobufDictionary<int, UserTutorialProgressMessage>
    {
    }

    [ProtoContractTemplate]
    public class TutorialListMessage : ProtobufList<TutorialMessage>
    {
    }

    [ProtoContract]
    public class TutorialActionCellInfoMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class TutorialActionCraftInfoMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class TutorialActionDialogInfoMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class TutorialActionGameObjectInfoMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class TutorialActionMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class TutorialActionPositionInfoMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class TutorialActionStateInfoMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class TutorialCompletedChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class TutorialMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class TutorialProgressUpdatedChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class TutorialSkippedChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class TutorialStepMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class UserTutorialProgressMessage : ProtobufMessage
    {
    }
}
