/*
 * Declares order board change events for adding quantity or a slot, completing a full or partial
 * order, discarding a ticket and speeding up the board cooldown. None of them declares members of
 * its own.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.OrderBoard.ChangeEvents
{
    [ProtoContract]
    public class OrderBoardAddQuantityChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class OrderBoardAddSlotChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class OrderBoardCompleteOrderChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class OrderBoardCompletePartialOrderChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class OrderBoardDiscardTicketChangeEventMessage : ProtobufMessage
    {
    }

    [ProtoContract]
    public class SpeedUpOrderBoardCooldownChangeEventMessage : ProtobufMessage
    {
    }
}
