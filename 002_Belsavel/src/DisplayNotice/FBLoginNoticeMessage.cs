/*
 * Notice that wraps a DisplayNoticeMessage and names a login view controller as a fixed string.
 * DisplayNotice is null if field 1 was not set.
 */
using UnityEngine;
using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.DisplayNotice
{
    using Belsavel.Core.Global;

    [Serializable]
    [ProtoContract]
    public class FBLoginNoticeMessage : ProtobufMessage, INoticeMessage
    {
        public DisplayNoticeMessage DisplayNotice { get { return displayNotice; } }
        public string ControllerNamespaceAndClassName { get { return "Belsavel.Game.FBLoginViewController"; } }

        [ProtoMember(1)]
        public DisplayNoticeMessage displayNotice;
    }
}
