/*
 * Protobuf contract for one aspirational expansion reward: an item id paired with a
 * server-supplied position offset.
 */
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using Belsavel.Items;
using UnityEngine;
using ProtoBuf;

namespace Belsavel.Game
{
	[ProtoContract]
	public class AppExpansionAspirationalItemMessage : ProtobufMessage
	{
		[ProtoMember( 1 )]
		public int itemId;

		[ProtoMember( 2 )]
		public Vector3Message serverPositionOffset;
	}
}
