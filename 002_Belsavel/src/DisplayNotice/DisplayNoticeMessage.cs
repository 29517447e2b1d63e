/*
 * Defines a display notice record and a container holding a list of notices. DisplayNoticeMessage
 * acts as its own notice: it returns itself and no controller name.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.DisplayNotice
{
    using Belsavel.Core.Global;

    [Serializable]
    [ProtoContract]
    public class DisplayNoticeMessage : ProtobufMessage, INoticeMessage
    {
        public DisplayNoticeMessage DisplayNotice { get { return this; } }
        public string ControllerNamespaceAndClassName { get { return null; } }

        [ProtoMember(1)]
        public string requiredVC;

        [ProtoMember(2)]
        public string action;

        [ProtoMember(3)]
        public string icon;

        [ProtoMember(4)]
        public int flags;
    }

    [ProtoContract]
    public class DisplayNoticesMessage : ProtobufMessage
    {
        /// <summary>
        /// DynamicType lets the list hold notice messages of different types. OverwriteList
        /// replaces the existing list contents on deserialization instead of appending to them.
        /// </summary>
        [ProtoMember(1, DynamicType = true, OverwriteList = true)]
        public List<object> displayNotices;
    }
}
