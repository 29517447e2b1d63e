/*
 * Protobuf message that wraps a list of item quantities as field 1. The list stays null until it
 * is assigned or filled by deserialization.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;
using Belsavel.Items;
using System;
using System.Collections.Generic;

namespace Belsavel.Game
{
    [Serializable]
    [ProtoContract]
    public class ContainerPartsListMessage : ProtobufMessage
    {
        public ContainerPartsListMessage() { }

        [ProtoMember(1)]
        public List<ItemQuantityMessage> itemsList;
    }
}
