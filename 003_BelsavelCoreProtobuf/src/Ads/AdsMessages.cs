using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Ads
{
    [ProtoContract]
    public class PromotionAdDialogItemMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class PromotionAdDialogMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class PromotionAdIconItemMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class PromotionAdIconMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class PromotionAdMenuItemMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class PromotionAdMenuMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class PromotionAdsMessage : ProtobufMessage
    {
    }
}
