/*
 * Protobuf contracts for tutorials: the catalogue of tutorials (each with an ordered list of
 * steps), each user's progress kept in a dictionary keyed by an int, and the change event sent
 * when a tutorial is finished. The two template classes take their wire fields and callbacks from
 * ProtobufDictionary and ProtobufList. protobuf-net does not read these from a base class, so
 * S8ProtobufTypeModel maps them by reflection. The classes with no members put no fields of their
 * own on the wire.
 */
using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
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

    /// <summary>
    /// The user went through the last step of a tutorial.
    /// </summary>
    [ProtoContract]
    public class TutorialCompletedChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        /// <summary>
        /// Needed for deserialization: with a parameterless constructor, the type model lets
        /// protobuf-net construct the message, and without one it would set UseConstructor to
        /// false.
        /// </summary>
        public TutorialCompletedChangeEventMessage()
        {
        }

        public TutorialCompletedChangeEventMessage(int tutorialId) : this()
        {
            // Member 1 is marked required, so a message built here always has a ChangeEventMessage
            // to write.
            ChangeEventMessage = new ChangeEventMessage();
            this.tutorialId = tutorialId;
        }

        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { get; set; }

        [ProtoMember(2)]
        public int tutorialId;
    }

    /// <summary>
    /// A tutorial: its steps, in order.
    /// </summary>
    [ProtoContract]
    public class TutorialMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public List<TutorialStepMessage> steps;
    }

    [ProtoContract]
    public class TutorialProgressUpdatedChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class TutorialSkippedChangeEventMessage : ProtobufMessage
    {
    }

    /// <summary>
    /// A step of a tutorial: what the guide (its image) says, and the name the view it points at
    /// is registered under.
    /// </summary>
    [ProtoContract]
    public class TutorialStepMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public string characterImage;

        [ProtoMember(2)]
        public string text;

        [ProtoMember(3)]
        public string target;
    }

    /// <summary>
    /// Whether the user went through a tutorial.
    /// </summary>
    [ProtoContract]
    public class UserTutorialProgressMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int tutorialId;

        [ProtoMember(2)]
        public bool isComplete;
    }
}
