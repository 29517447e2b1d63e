/*
 * Protobuf contract holding one balloon distribution as a list of floats.
 */
using System;
using System.Collections.Generic;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Game
{
	[Serializable]
	[ProtoContract]
	public class AppTimedOrderSetBalloonDistributionMessage: ProtobufMessage
	{
		[ProtoMember(1)]
		public List<float> distribution;
	}
}
