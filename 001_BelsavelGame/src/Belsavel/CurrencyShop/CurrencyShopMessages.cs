/*
 * A currency shop package. The public underscore fields carry the data on the wire under the names
 * itemId, name and favorCost, and read-only properties return them to callers.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.CurrencyShop
{
    [ProtoContract]
    public class CoinPackageMessage : ProtobufMessage
    {
        public int ItemId
        {
            get { return _itemId; }
        }

        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// The gems the package costs.
        /// </summary>
        public int FavorCost
        {
            get { return _favorCost; }
        }

        /// <summary>
        /// Tag 1 is what goes on the wire; Name only labels the field.
        /// </summary>
        [ProtoMember(1, Name = "itemId")]
        public int _itemId;

        [ProtoMember(2, Name = "name")]
        public string _name;

        [ProtoMember(3, Name = "favorCost")]
        public int _favorCost;
    }
}
