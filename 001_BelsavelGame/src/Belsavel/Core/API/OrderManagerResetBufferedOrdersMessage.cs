/*
 * Builds the API request that resets buffered orders for a list of category ids. The
 * RequestMessage is set up the same way as in the refill request, and the ids go out as field 2.
 */
using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.API
{
	[ProtoContract]
	public class OrderManagerResetBufferedOrdersMessage : Belsavel.Core.Protobuf.ProtobufMessage, IAPIRequest
	{
		[ProtoMember(1, Name="requestMessage", IsRequired = true)]
		public RequestMessage RequestMessage
        {
            get;
            set;
        }
		
		[ProtoMember(2)]
		public List<int> resetCategoryIds;
		
		public OrderManagerResetBufferedOrdersMessage(bool blocking, List<int> resetCategoryIds) : base()
		{
			this.RequestMessage           = new RequestMessage("orderManagerResetBufferedOrders");
			this.RequestMessage.vsdrf     = "patch2";
			if (blocking)
			{
				this.RequestMessage.ct = "b";
			}
			
			// This stores a reference to the caller's list, not a copy, so changes made to that
			// list before serialization appear in the request.
			this.resetCategoryIds = resetCategoryIds;
		}
	}
}
