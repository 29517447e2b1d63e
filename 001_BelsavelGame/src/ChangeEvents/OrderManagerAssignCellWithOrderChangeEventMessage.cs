/*
 * Records that an order, identified by its hash, was assigned to a cell, and flags whether it is a
 * first-time user order. As with the other Initialize-style events, the event is built with the
 * parameterless constructor and then filled with Initialize.
 */
using System;
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
	[Serializable]
	[ProtoContract]
	public class OrderManagerAssignCellWithOrderChangeEventMessage : Belsavel.Core.Protobuf.ProtobufMessage, IChangeEvent
	{
		[ProtoMember(1, Name="changeEventMessage", IsRequired = true)]
		public ChangeEventMessage ChangeEventMessage
        {
            get;
            set;
        }
		
		[ProtoMember(2)]
		public string orderHash;
		
		[ProtoMember(3)]
		public ulong cellId;
		
		[ProtoMember(4)]
		public bool isFirstTimeUserOrder;
		
		public OrderManagerAssignCellWithOrderChangeEventMessage() : base()
		{
            // This ensures that required field 1 is present even if Initialize is never called.
            ChangeEventMessage = new ChangeEventMessage();
		}
		
		public void Initialize(string orderHash, ulong cellId, bool isFirstTimeUserOrder)
		{
            // This swaps in a fresh ChangeEventMessage on every call, discarding the one the
            // constructor made.
            ChangeEventMessage = new ChangeEventMessage();
            this.orderHash = orderHash;
            this.cellId = cellId;
            this.isFirstTimeUserOrder = isFirstTimeUserOrder;
		}
	}
}
