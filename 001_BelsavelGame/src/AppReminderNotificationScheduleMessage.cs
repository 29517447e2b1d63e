/*
 * Protobuf contract pairing a reminder's elapsed value with its notification message key.
 */
using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Game
{
	[Serializable]
	[ProtoContract]
	public class AppReminderNotificationScheduleMessage: ProtobufMessage
	{
		[ProtoMember( 1 )]
		public int reminderElapsed;
		
		[ProtoMember( 2 )]
		public string notificationMessageKey;
	}
}
