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
		/// An array rather than a list, so it stays null when the message is empty.
		/// </summary>
		[ProtoMember( 1 )]
		public AppWorldEventBadgingInfoMessage[] data;
	}
}
