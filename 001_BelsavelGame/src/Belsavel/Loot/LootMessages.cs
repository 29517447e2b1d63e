/*
 * Two loot message types that carry no fields of their own.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Loot
{
    [ProtoContract]
    public class BaseLootDropMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class ItemLootMessage : ProtobufMessage
    {
    }
}
