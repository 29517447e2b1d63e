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

    /// <summary>
    /// A product the store sells for real money: its store id, its price as the store shows it,
    /// its kind (a StoreProductType) and what it gives, e.g. a pack of gems.
    /// </summary>
    [ProtoContract]
    public class StoreProductMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public string productId;

        [ProtoMember(2)]
        public string name;

        [ProtoMember(3)]
        public string price;

        [ProtoMember(4)]
        public int productType;

        [ProtoMember(5)]
        public int rewardAmount;

        [ProtoMember(6)]
        public string image;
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
