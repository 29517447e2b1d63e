/*
 * Holds core protobuf contracts for app versions, asset metadata and cache cleanup, plus plain
 * enums. AssetMetaInfoMessage keeps its content version as text and parses it into a
 * System.Version on each read. Most of the other contracts declare no members.
 */
using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core
{
    [ProtoContract]
    public class AppVersionsMessage : ProtobufMessage
    {
        /// <summary>
        /// The client features the server turns on, by name (such as "PrefabGC").
        /// </summary>
        [ProtoMember(1)]
        public string[] supportedFeatures;
    }

    [ProtoContract]
    public class AssetLODDeviceTierCacheMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class AssetMetaInfoMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public string assetName;

        [ProtoMember(2)]
        public string assetPath;

        [ProtoMember(3)]
        public string bundleName;

        [ProtoMember(4)]
        public string bundleLocation;

        /// <summary>
        /// The bundle's content version, as text such as "1.2" (read through contentVersion).
        /// </summary>
        [ProtoMember(5)]
        public string contentVersionText;

        [ProtoMember(6)]
        public byte[] md5;

        public Version contentVersion
        {
            // Null or empty text gives null; otherwise Version parses it. "1.2" yields Major 1,
            // Minor 2, while "3" (one component) throws ArgumentException and a non-numeric part
            // such as "1.x" throws FormatException. The parse runs again on every read.
            get { return string.IsNullOrEmpty(contentVersionText) ? null : new Version(contentVersionText); }
        }
    }

    [ProtoContract]
    public class CleanClientAssetBundleCacheCacheMessage : ProtobufMessage
    {
        public CleanClientAssetBundleCacheCacheMessage()
        {
        }

        /// <summary>
        /// Does not chain to the parameterless constructor; it only stores the version text as
        /// given, null included.
        /// </summary>
        public CleanClientAssetBundleCacheCacheMessage(string previousContentVersion)
        {
            this.previousContentVersion = previousContentVersion;
        }

        /// <summary>
        /// The content version the asset bundle cache was last cleaned for.
        /// </summary>
        [ProtoMember(1)]
        public string previousContentVersion;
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

    /// <summary>
    /// Members are numbered 0, 1, 2 in declaration order, so Low is the default and reordering
    /// changes any stored numeric value.
    /// </summary>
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
