using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core
{
    [ProtoContract]
    public class AppVersionsMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class AssetLODDeviceTierCacheMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class AssetMetaInfoMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class CleanClientAssetBundleCacheCacheMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class ContentPackagesMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class ItemRequirementMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class LevelScheduleMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class PackageMessage : ProtobufMessage
    {
    }

    public enum AssetQuality
    {
        Low,
        Medium,
        High,
    }

    public enum Direction
    {
        None,
        Down,
        Right,
        West,
    }

    public enum Anchor
    {
    }
}
