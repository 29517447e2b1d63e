/*
 * Protobuf contract that wraps a shared world event with a resource buy count and its favor cost,
 * a badging map, and badge and HUD background image names.
 */
using System;
using Belsavel.Core.Protobuf;
using Belsavel.WorldEvent;
using ProtoBuf;

namespace Belsavel.Game.WorldEvent
{
	[Serializable]
	[ProtoContract]
	public class AppWorldEventMessage: ProtobufMessage
	{
		[ProtoMember( 1 )]
		public WorldEventMessage baseWorldEvent;

		[ProtoMember( 2 )]
		public int resourceBuyCount;

		[ProtoMember( 3 )]
		public int resourceBuyFavorCost;

		[ProtoMember( 4 )]
		public AppWorldEventBadgingMapMessage badgingMapMessage;

		[ProtoMember( 5 )]
		public string badgeImageName;

		[ProtoMember( 6 )]
		public string hudBackgroundImageName;
	}
}
