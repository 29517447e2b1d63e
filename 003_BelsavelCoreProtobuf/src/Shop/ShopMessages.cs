using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Shop
{
    [ProtoContractTemplate]
    public class StoreProductTypeToMapMessage : ProtobufDictionary<int, StoreProductListMessage>
    {
    }

    [ProtoContract]
    public class AmazonMarketTransactionMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class AppleStoreTransactionMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class CachedTransactionMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class GooglePlayTransactionMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class StoreProductMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class StoreTransactionResponseMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class CachedTransactionListMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class StoreProductListMessage : ProtobufMessage
    {
    }
}
