using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Game.WorldEvent
{
	[Serializable]
	[ProtoContract]
	public class AppWorldEventBadgingInfoArrayMessage: ProtobufMessage
	{
		/// <summary>
		/// Stays null when the message carries no entries.
		/// </summary>
		[ProtoMember( 1 )]
		public AppWorldEventBadgingInfoMessage[] data;
	}
}
