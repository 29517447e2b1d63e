/*
 * Describes a profile's side shop. It holds the list of sale items, a digest string and the number
 * of slots.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.Trade
{
	[Serializable]
	[ProtoContract]
	public class SideShopMessage : Belsavel.Core.Protobuf.ProtobufMessage
	{
		
		[ProtoMember(1)]
		public string profileId;

		/// <summary>
		/// This is null unless it is set or deserialized, because the constructor does not create a
		/// list.
		/// </summary>
		[ProtoMember(2)]
		public List<SaleItemMessage> saleItems;

		[ProtoMember(3)]
		public string digest;
		
		[ProtoMember(4)]
		public int slotQuantity;
		
		public SideShopMessage() : base()
		{
		}
	}
}
