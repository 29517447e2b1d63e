/*
 * Protobuf contract for a timer component: cooldown, timeout and start time as 64-bit values, plus
 * a started flag.
 */
using Belsavel.Core.Protobuf;
using Belsavel.EntityComponentSystem;
using System;
using ProtoBuf;


namespace Belsavel.Game
{
	[Serializable]
	[ProtoContract]
    public class AppTimerComponentMessage: ProtobufMessage
	{
        [ProtoMember(1)]
        public long cooldown;

        [ProtoMember(2)]
        public long timeout;

        [ProtoMember(3)]
        public long startTime;

		[ProtoMember(4)]
		public bool started;

	}
}
