/*
 * Describes one item put up for sale from a profile. It records the item id, quantity and price,
 * the slot it occupies, the start time and the scheduled sold time, and the buyer's id, name,
 * fbuid and avatar once known, plus a flag and a digest. Instances are either filled by
 * deserialization through the parameterless constructor or built for a new sale with the
 * six-argument constructor.
 */
using System;
using ProtoBuf;

namespace Belsavel.Game.Trade
{
	[Serializable]
	[ProtoContract]
	public class SaleItemMessage : Belsavel.Core.Protobuf.ProtobufMessage
	{
		
		[ProtoMember(1)]
		public string profileId;
		
		[ProtoMember(2)]
		public string buyerId;
		
		[ProtoMember(3)]
		public string buyerName;
		
		[ProtoMember(4)]
		public string buyerFbuid;
		
		[ProtoMember(5)]
		public string buyerAvatar;
		
		[ProtoMember(6)]
		public int itemId;
		
		[ProtoMember(7)]
		public int itemQuantity;
		
		[ProtoMember(8)]
		public int price;
		
		[ProtoMember(9)]
		public long startTime;
		
		[ProtoMember(10)]
		public long scheduledSoldTime;
		
		[ProtoMember(11)]
		public int slotIndex;
		
		[ProtoMember(12)]
		public int flag;
		
		/// <summary>
		/// This is a string field. Like the buyer fields, it is null on a new sale until something
		/// sets it.
		/// </summary>
		[ProtoMember(13)]
		public string digest;
		
		public SaleItemMessage() : base()
		{
		}
		
		/// <summary>
		/// Does not set the buyer, sold-time, flag or digest fields; these stay null or 0 until set.
		/// </summary>
		public SaleItemMessage(string profileId, int itemId, int itemQuantity, int price, int slotIndex, long startTime)
		{
			this.profileId = profileId;
			this.itemId = itemId;
			this.itemQuantity = itemQuantity;
			this.price = price;
			this.slotIndex = slotIndex;
			this.startTime = startTime;
		}
	}
}
