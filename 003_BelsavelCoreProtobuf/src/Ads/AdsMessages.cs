using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Ads
{
    [ProtoContract]
    public class PromotionAdDialogItemMessage : ProtobufMessage
    {
    }

    /// <summary>
    /// A full-screen promotion of another app: the app to launch (its package) or the address to
    /// install it from, and the art of the dialog for each orientation.
    /// </summary>
    [ProtoContract]
    public class PromotionAdDialogMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public string appHandler;

        [ProtoMember(2)]
        public string installUrl;

        [ProtoMember(3)]
        public string backgroundImageUrlPortrait;

        [ProtoMember(4)]
        public string closeButtonImageUrlPortrait;

        [ProtoMember(5)]
        public string backgroundImageUrlLandscape;

        [ProtoMember(6)]
        public string closeButtonImageUrlLandscape;
    }

    [ProtoContract]
    public class PromotionAdIconItemMessage : ProtobufMessage
    {
    }

    /// <summary>
    /// The "news" icon and the promotion it opens.
    /// </summary>
    [ProtoContract]
    public class PromotionAdIconMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public string imageUrl;

        [ProtoMember(2)]
        public PromotionAdDialogMessage dialog;
    }

    /// <summary>
    /// A row of the menu of the studio's other apps.
    /// </summary>
    [ProtoContract]
    public class PromotionAdMenuItemMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public string title;

        [ProtoMember(2)]
        public string description;

        [ProtoMember(3)]
        public string iconImageUrl;

        [ProtoMember(4)]
        public string installButtonText;

        [ProtoMember(5)]
        public string playButtonText;

        [ProtoMember(6)]
        public string appHandler;

        [ProtoMember(7)]
        public string installUrl;
    }

    /// <summary>
    /// The menu of the studio's other apps: the frames of its animated logo button (shown
    /// nextFrameInterval seconds each, the last one animationRepeatDelay intervals) and its rows.
    /// </summary>
    [ProtoContract]
    public class PromotionAdMenuMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public string[] animationFrames;

        [ProtoMember(2)]
        public float nextFrameInterval;

        [ProtoMember(3)]
        public int animationRepeatDelay;

        [ProtoMember(4)]
        public List<PromotionAdMenuItemMessage> items = new List<PromotionAdMenuItemMessage>();
    }

    /// <summary>
    /// The cross-promotion of the studio's other apps: the icon, the dialog shown after login and
    /// the menu; each may be missing.
    /// </summary>
    [ProtoContract]
    public class PromotionAdsMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public PromotionAdIconMessage icon;

        [ProtoMember(2)]
        public PromotionAdDialogMessage dialog;

        [ProtoMember(3)]
        public PromotionAdMenuMessage menu;
    }
}
