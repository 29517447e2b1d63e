/*
 * Records a revenue collection and its total, held as a long, next to the event's own
 * ChangeEventMessage.
 */
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
	[ProtoContract]
	public class CollectRevenueChangeEventMessage : Belsavel.Core.Protobuf.ProtobufMessage, IChangeEvent
	{
		[ProtoMember(1, IsRequired = true)]
		public ChangeEventMessage ChangeEventMessage
        {
            get;
            set;
        }
		
		[ProtoMember(2, IsRequired = true)]
		public long totalRevenue;
		
		/// <summary>
		/// This leaves ChangeEventMessage null. Only the long constructor creates one, although
		/// field 1 is marked required.
		/// </summary>
		public CollectRevenueChangeEventMessage() : base()
		{
		}
		
		public CollectRevenueChangeEventMessage(long totalRevenue) : this()
		{
            ChangeEventMessage = new ChangeEventMessage();
            this.totalRevenue = totalRevenue;
		}
	}
}
