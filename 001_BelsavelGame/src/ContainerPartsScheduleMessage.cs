/*
 * Maps int keys to ContainerPartsListMessage values through ProtobufDictionary, and adds no
 * members of its own.
 */
using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
	[Serializable, ProtoContractTemplate]
	public class ContainerPartsScheduleMessage : ProtobufDictionary<int,ContainerPartsListMessage>
	{
		public ContainerPartsScheduleMessage() : base()
		{
		}
	}
}
