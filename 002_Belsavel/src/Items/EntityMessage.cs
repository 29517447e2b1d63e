/*
 * Protobuf record linking an entity id to an archetype prefab name and a list of game object
 * names.
 */
using System;

using ProtoBuf;
using Belsavel.Core;
using Belsavel.Core.Protobuf;

namespace Belsavel.Items
{
    using Belsavel.Core.Global;

    [Serializable]
    [ProtoContract]
    public class EntityMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int entityId;
        
        [ProtoMember(2)]
        public string archetypePrefabName;

        /// <summary>
        /// Starts as an empty array, so it is not null when field 3 is missing from the data.
        /// </summary>
        [ProtoMember(3)]
        public string[] gameObjectNamesToCopy = new string[0];
    }
}
