/*
 * Notice for a dynamic item offer. It nests a DisplayNoticeMessage and adds an item id, images,
 * texts, a main and a second action, timing values and a sale price, as protobuf fields 1 to 16.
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
    public class DynamicItemNoticeMessage : ProtobufMessage, INoticeMessage
    {
        [ProtoMember(1)]
        public DisplayNoticeMessage displayNotice;

        [ProtoMember(2)]
        public string dynamicType;

        [ProtoMember(3)]
        public int itemId;

        [ProtoMember(4)]
        public string backgroundImageUrl;

        [ProtoMember(5)]
        public string headerText;

        [ProtoMember(6)]
        public string subTitle;

        [ProtoMember(7)]
        public string bodyText;

        [ProtoMember(8)]
        public string mainAction;

        [ProtoMember(9)]
        public string mainActionText;

        [ProtoMember(10)]
        public string secondAction;

        [ProtoMember(11)]
        public int timer;

        [ProtoMember(12)]
        public int expireTime;

        [ProtoMember(13)]
        public int startTime;

        [ProtoMember(14)]
        public int endTime;

        [ProtoMember(15)]
        public int salePrice;

        [ProtoMember(16)]
        public string sideImageUrl;

        #region INoticeMessage

        /// <summary>
        /// Returns the nested displayNotice, which is null when field 1 was absent.
        /// </summary>
        public DisplayNoticeMessage DisplayNotice { get { return this.displayNotice; } }
        /// <summary>
        /// This is a plain string that the compiler does not check. Renaming or moving that class
        /// leaves the value stale.
        /// </summary>
        public string ControllerNamespaceAndClassName { get { return "Belsavel.DisplayNotice.DynamicItemNoticeViewController"; } }

        #endregion 
    }
}
