/*
 * A market category slot: its name, its image and the category/subcategory pairs it groups. The
 * pair type declares no fields here.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Market
{
    [ProtoContract]
    public class CategorySlotMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public CategorySubcategoryPairMessage[] categorySubcategoryPairs;

        [ProtoMember(2)]
        public string name;

        [ProtoMember(3)]
        public string image;
    }

    [ProtoContract]
    public class CategorySubcategoryPairMessage : ProtobufMessage
    {
    }
}
