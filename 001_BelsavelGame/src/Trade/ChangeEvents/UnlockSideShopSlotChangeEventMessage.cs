/*
 * Declares two protobuf change events. The side shop slot unlock event carries a header plus cost
 * and slot quantity. Its parameterless constructor leaves the header null, so only the
 * two-argument constructor or deserialization sets it. The road connectivity event creates its
 * header in its own constructor and carries nothing else.
 */
using ProtoBuf;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using Belsavel.CellBoard;
using Belsavel.Game;
using Belsavel.Game.Accounts;
using Belsavel.Game.Events;
using Belsavel.Game.Items;

namespace Belsavel.Game.Trade.ChangeEvents
{
[ProtoContract ()]
public class UnlockSideShopSlotChangeEventMessage : ProtobufMessage, IChangeEvent
{
    public UnlockSideShopSlotChangeEventMessage ()
    {

    }

    /// <summary>
    /// Chains to the empty constructor first, then creates the header and stores both values as
    /// optional fields 2 and 3.
    /// </summary>
    public UnlockSideShopSlotChangeEventMessage (int cost, int slotQuantity)
        : this ()
    {
        ChangeEventMessage = new ChangeEventMessage ();
        this.cost = cost;
        this.slotQuantity = slotQuantity;
    }

    [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
    public ChangeEventMessage ChangeEventMessage
    { get; set; }

    [ProtoMember(2, IsRequired = false)]
    public int cost;
    [ProtoMember(3, IsRequired = false)]
    public int slotQuantity;
}
}

namespace Belsavel.Game.ChangeEvents {
[ProtoContract()]
public class UpdateRoadConnectivityChangeEventMessage : ProtobufMessage, IChangeEvent
{
    public UpdateRoadConnectivityChangeEventMessage()
    {
        ChangeEventMessage = new ChangeEventMessage();
    }

    [ProtoMember(1, Name="changeEventMessage", IsRequired=true)]
    public ChangeEventMessage ChangeEventMessage { get; set; }
}
}
