using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;
using Belsavel.Game;

namespace Belsavel.EntityComponentSystem
{
    /// <summary>
    /// The items an entity asks for, each with how many are required and how many are given.
    /// </summary>
    [ProtoContract]
    public class ItemRequirementComponentMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public List<AppTimedOrderRequirementMessage> requirements;
    }
}
