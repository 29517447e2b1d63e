using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Market
{
    [ProtoContract]
    public class CategorySlotMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public CategorySubcategoryPairMessage[] categorySubcategoryPairs;
    }

    [ProtoContract]
    public class CategorySubcategoryPairMessage : ProtobufMessage
    {
    }
}
