/*
 * Holds a spice id and a quantity for an order. The two-argument constructor chains to the empty
 * one and then sets both fields.
 */
using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
	[Serializable]
	[ProtoContract]
	public class SpicedOrderMessage : Belsavel.Core.Protobuf.ProtobufMessage
	{
		
		[ProtoMember(1)]
		public int spiceId;
		
		[ProtoMember(2)]
		public int quantity;
		
		public SpicedOrderMessage() : base()
		{
		}
		
		public SpicedOrderMessage(int spiceId_, int quantity_) : this()
		{
			spiceId = spiceId_;
			quantity = quantity_;
		}
	}
}
