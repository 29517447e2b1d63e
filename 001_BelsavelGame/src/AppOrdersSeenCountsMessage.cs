/*
 * Serializable int-to-int dictionary of orders-seen counts.
 */
using System;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
	[Serializable]
	[ProtoContractTemplate]
	public class AppOrdersSeenCountsMessage: ProtobufDictionary<int, int>
	{
	}
}
