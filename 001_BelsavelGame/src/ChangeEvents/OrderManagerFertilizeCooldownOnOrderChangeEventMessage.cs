/*
 * Records that client favor was spent on the cooldown of the order with the given hash. Initialize
 * sets the event's time explicitly from the caller, along with the order hash and the cost.
 */
using System;
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
	[Serializable]
	[ProtoContract]
	public class OrderManagerFertilizeCooldownOnOrderChangeEventMessage : Belsavel.Core.Protobuf.ProtobufMessage, IChangeEvent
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
		public int clientFavorCost;
		
		public OrderManagerFertilizeCooldownOnOrderChangeEventMessage() : base()
		{
            // This keeps required field 1 present even if Initialize is never called.
            ChangeEventMessage = new ChangeEventMessage();
		}
		
		public void Initialize(string orderHash, long time, int clientFavorCost)
		{
            ChangeEventMessage   = new ChangeEventMessage();
			// The time comes from the caller and is written onto the fresh message created just
			// above, so it must follow that assignment.
			ChangeEventMessage.time = time;
            this.orderHash       = orderHash;
            this.clientFavorCost = clientFavorCost;
		}
	}
}
