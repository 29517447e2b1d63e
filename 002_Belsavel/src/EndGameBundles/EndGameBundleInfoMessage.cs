/*
 * Protobuf record for an end game bundle: its id, name and the ids of the items it holds.
 */
using System;

using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.EndGameBundles
{
    using Belsavel.Core.Global;

    [Serializable]
    [ProtoContract]
    public class EndGameBundleInfoMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int id;
        
        [ProtoMember(2)]
        public string bundleName;

        /// <summary>
        /// Has no initializer, so it can be null when field 3 is absent.
        /// </summary>
        [ProtoMember(3)]
        public int[] itemIds;
    }
}
