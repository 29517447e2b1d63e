/*
 * Declares the initialization contracts: a string-keyed template map of prefab preload info, three
 * messages with no members of their own, and the build environment enum.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.Initialization
{
    [ProtoContractTemplate]
    public class PrefabPreloadMapMessage : ProtobufDictionary<string, PrefabPreloadInfoMessage>
    {
    }

    [ProtoContract]
    public class AppConfigFieldsMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class PrefabPreloadInfoMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class PreloadedPrefabEntryMessage : ProtobufMessage
    {
    }

    /// <summary>
    /// Members take the numbers 0 to 3 in declaration order, so inserting or reordering them
    /// changes the numbers stored or sent for the later ones.
    /// </summary>
    public enum BuildEnvironment
    {
        LOCAL_DEBUG,
        LOCAL_USER_LAND,
        QA_EXTERNAL,
        PROD_GLOBAL,
    }
}
