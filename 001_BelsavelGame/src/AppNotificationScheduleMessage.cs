/*
 * Protobuf contract for a notification schedule: a start and end time, a maximum notification
 * count and a bucket step.
 */
using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Game
{
	[Serializable]
	[ProtoContract]
	public class AppNotificationScheduleMessage: ProtobufMessage
	{
		[ProtoMember( 1 )]
		public int startTime;

		[ProtoMember( 2 )]
		public int endTime;

		[ProtoMember( 3 )]
		public int maxNotifications;

		[ProtoMember( 4 )]
		public int bucketStep;
	}
}
