/*
 * Protobuf contract tracking one timed order requirement: an item id, its required count and its
 * fulfilled count.
 */
using Belsavel.Core.Protobuf;
using System;
using ProtoBuf;

namespace Belsavel.Game
{
	[Serializable]
	[ProtoContract]
	public class AppTimedOrderRequirementMessage: ProtobufMessage
	{
		[ProtoMember(1)]
		public int itemId;

		[ProtoMember(2)]
		public int requiredCount;

		[ProtoMember(3)]
		public int fulfilledCount;
	}
}
