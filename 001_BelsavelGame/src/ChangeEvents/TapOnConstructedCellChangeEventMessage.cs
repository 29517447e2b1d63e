/*
 * Change event recording a tap on a constructed cell, serialized with protobuf-net. It wraps a
 * CellChangeEventMessage built from the cell id and stores the item id beside it. It exposes that
 * wrapper's inner ChangeEventMessage, so one header serves both IChangeEvent and ICellChangeEvent.
 */
using ProtoBuf;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using Belsavel.CellBoard;
using Belsavel.Game;
using Belsavel.Game.Accounts;
using System;
using Belsavel.Game.Events;
using Belsavel.Game.Items;

namespace Belsavel.Game.ChangeEvents
{
[ProtoContract()]
public class TapOnConstructedCellChangeEventMessage : ProtobufMessage, IChangeEvent, ICellChangeEvent
{
    public TapOnConstructedCellChangeEventMessage()
    {

    }

    public TapOnConstructedCellChangeEventMessage(UInt64 cellId, Int32 itemId)
        : this()
    {
        cellChangeEventMessage = new CellChangeEventMessage(cellId);  
        this.itemId = itemId; 
    }

    [ProtoMember(1, IsRequired = true)]
    public CellChangeEventMessage cellChangeEventMessage;
    [ProtoMember(2, IsRequired = false)]
    public Int32 itemId;

    public CellChangeEventMessage CellChangeEventMessage
    {
        get
        {
            return cellChangeEventMessage;
        }
    }     

    public ChangeEventMessage ChangeEventMessage
    {
        get
        {
            // Needs cellChangeEventMessage to be set, either by the two-argument constructor or by
            // deserialization, because the parameterless constructor leaves it null.
            return cellChangeEventMessage.ChangeEventMessage;
        }
    }   
}
}
