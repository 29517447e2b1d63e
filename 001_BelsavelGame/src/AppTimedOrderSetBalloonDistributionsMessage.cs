/*
 * Protobuf contract holding a list of balloon distribution messages; the field stays null when
 * none were serialized.
 */
using System;
using System.Collections.Generic;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Game
{
	[Serializable]
	[ProtoContract]
	public class AppTimedOrderSetBalloonDistributionsMessage: ProtobufMessage
	{
		[ProtoMember(1)]
		public List<AppTimedOrderSetBalloonDistributionMessage> distributions;
	}
}
