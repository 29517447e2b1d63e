using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.BundlePacks
{
    [ProtoContractTemplate]
    public class BundlePacksDictionaryMessage : ProtobufDictionary<int, BundlePackMessage>
    {
    }

    [ProtoContract]
    public class BundlePackContentMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class BundlePackCriteriaMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class BundlePackDisplayInfoMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class BundlePackMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class BundlePacksInfoMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class UserBundlePackMessage : ProtobufMessage
    {
    }
}
