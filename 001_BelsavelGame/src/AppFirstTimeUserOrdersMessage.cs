/*
 * Maps business item ids to their first-time-user orders and looks up one business's list.
 */
using System;
using System.Collections.Generic;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
	[Serializable]
	[ProtoContractTemplate]
	public class AppFirstTimeUserOrdersMessage: ProtobufDictionary<int, AppFirstTimeUserOrdersPerBusinessMessage>
	{
		public List<AppFirstTimeUserOrderMessage> GetFirstTimeUserOrdersForBusinessType( int businessItemId )
		{
			AppFirstTimeUserOrdersPerBusinessMessage ordersPerBusinessMessage = null;
			
			if ( data.TryGetValue(businessItemId, out ordersPerBusinessMessage) )
			{
				return ordersPerBusinessMessage.Orders;
			}
			
			// On a miss a fresh empty list is returned but not stored, so adding to it leaves the
			// dictionary unchanged.
			return new List<AppFirstTimeUserOrderMessage>();
		}
	}
}
