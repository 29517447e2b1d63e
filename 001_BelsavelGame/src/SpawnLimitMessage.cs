/*
 * Pairs a minimum road tile count with a maximum spawn count. It holds data only and has no logic.
 */
using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
	[Serializable]
	[ProtoContract]
	public class SpawnLimitMessage : Belsavel.Core.Protobuf.ProtobufMessage
	{
		
		[ProtoMember(1)]
		public int minRoadTileCount;
		
		[ProtoMember(2)]
		public int maxSpawnCount;
		
		public SpawnLimitMessage() : base()
		{
		}
	}
}
