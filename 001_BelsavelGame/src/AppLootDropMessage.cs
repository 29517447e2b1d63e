/*
 * Protobuf contract that wraps a base loot drop and limits it by a city hall level range, active
 * quest ids and a start and end time.
 */
using System;
using Belsavel.Core.Protobuf;
using Belsavel.Loot;
using ProtoBuf;

namespace Belsavel.Game
{
	[Serializable]
	[ProtoContract]
	public class AppLootDropMessage: ProtobufMessage
	{
		[ProtoMember( 1 )]
		public BaseLootDropMessage baseLootDrop;
		
		[ProtoMember( 2 )]
		public int minCityHallLevel;
		
		[ProtoMember( 3 )]
		public int maxCityHallLevel;
		
		[ProtoMember( 4 )]
		public int[] activeQuestIds;

		[ProtoMember( 5 )]
		public int startTime;

		[ProtoMember( 6 )]
		public int endTime;
		
	}
}
