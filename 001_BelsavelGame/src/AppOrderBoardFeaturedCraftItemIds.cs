/*
 * Int-to-int dictionary holding the order board's featured craft item ids.
 */
using System;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
	[Serializable]
	[ProtoContractTemplate]
	public class AppOrderBoardFeaturedCraftItemIds: ProtobufDictionary<int, int>
	{	
	}
}
