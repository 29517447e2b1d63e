using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;
using Belsavel.Game;

namespace Belsavel.CellBoard
{
    [ProtoContractTemplate]
    public class CTAInfoMessage : ProtobufDictionary<int, string>
    {
    }

    [ProtoContractTemplate(true)]
    public class ExpansionDictionaryMessage : ProtobufDictionary<int, object>
    {
    }

    [ProtoContractTemplate]
    public class UserExpansionDictionaryMessage : ProtobufDictionary<int, UserExpansionMessage>
    {
    }

    [ProtoContractTemplate]
    public class UserItemDictionaryMessage : ProtobufDictionary<int, UserItemMessage>
    {
    }

    [ProtoContract]
    public class BoardMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public List<AppCellMessage> cells;
    }

    [ProtoContract]
    public class CitizenMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class GroundBlockMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class GroundMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class UserExpansionMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class WallDecorationMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class WallFeatureMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class WallMessage : ProtobufMessage
    {
    }
}
