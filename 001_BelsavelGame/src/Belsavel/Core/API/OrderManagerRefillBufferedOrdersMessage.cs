/*
 * Builds the API request for refilled buffered orders. Its only field is a RequestMessage, which
 * the constructor names, tags with vsdrf "patch2", and marks with ct "b" only when blocking is
 * true.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.API
{
	[ProtoContract]
	public class OrderManagerRefillBufferedOrdersMessage : Belsavel.Core.Protobuf.ProtobufMessage, IAPIRequest
	{
		[ProtoMember(1, Name="requestMessage", IsRequired = true)]
		public RequestMessage RequestMessage
        {
            get;
            set;
        }
		
		public OrderManagerRefillBufferedOrdersMessage(bool blocking) : base()
		{
			this.RequestMessage       = new RequestMessage("getOrderManagerRefilledBufferedOrders");
			this.RequestMessage.vsdrf = "patch2";
			if (blocking)
			{
				this.RequestMessage.ct = "b";
			}
		}
	}
}
