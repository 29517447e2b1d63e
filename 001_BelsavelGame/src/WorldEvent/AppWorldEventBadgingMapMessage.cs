/*
 * Dictionary from string keys to arrays of world event badging entries.
 */
using System;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.WorldEvent
{
	[Serializable]
	[ProtoContractTemplate]
	public class AppWorldEventBadgingMapMessage: ProtobufDictionary<string, AppWorldEventBadgingInfoArrayMessage>
	{
	}
}
