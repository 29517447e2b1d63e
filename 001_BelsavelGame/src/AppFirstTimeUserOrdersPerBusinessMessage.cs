/*
 * Protobuf contract holding one business's first-time-user orders; Orders swaps a null field for a
 * stored empty list, so later reads share that list.
 */
using System;
using System.Collections.Generic;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Game
{
	[Serializable]
	[ProtoContract]
	public class AppFirstTimeUserOrdersPerBusinessMessage: ProtobufMessage
	{
		[ProtoMember( 1, Name = "orders" )]
		public List<AppFirstTimeUserOrderMessage> _orders;

		#region Public API

		public List<AppFirstTimeUserOrderMessage> Orders
		{
			get
			{
				if ( _orders == null )
				{
					_orders = new List<AppFirstTimeUserOrderMessage>();
				}

				return _orders;
			}
		}

		#endregion
	}
}
