/*
 * Protobuf contract for one timed order: an item requirement component and a coin reward.
 */
using Belsavel.Core.Protobuf;
using Belsavel.EntityComponentSystem;
using System;
using ProtoBuf;

namespace Belsavel.Game
{
	[Serializable]
	[ProtoContract]
	public class AppTimedOrderMessage: ProtobufMessage
	{
		[ProtoMember( 1 )]
		public ItemRequirementComponentMessage itemRequirementComponentMessage;

        [ProtoMember(2)]
        public int coinReward;
	}
}
