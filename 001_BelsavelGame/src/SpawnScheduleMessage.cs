/*
 * Lists SpawnLimitMessage entries through ProtobufList, and adds no members of its own.
 */
using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
	[Serializable, ProtoContractTemplate]
	public class SpawnScheduleMessage : ProtobufList<SpawnLimitMessage>
	{
		public SpawnScheduleMessage() : base()
		{
		}
	}
}
