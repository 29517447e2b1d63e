/*
 * Protobuf contract that wraps a shared ItemLootMessage and adds an item category and subcategory,
 * a completed order count and a handler type string. SharedItemLoot returns the wrapped field as
 * is, so it is null when none was set.
 */
using Belsavel.Core.Protobuf;
using Belsavel.Items;
using Belsavel.Loot;
using System;
using ProtoBuf;

namespace Belsavel.Game
{
	[Serializable]
	[ProtoContract]
	public class AppItemLootMessage : ProtobufMessage
	{
		[ProtoMember(1, Name = "sharedItemLoot")]
		public ItemLootMessage _sharedItemLoot;

		[ProtoMember(2)]
		public int itemCategory;

		[ProtoMember(3)]
		public int itemSubcategory;

		[ProtoMember(4)]
		public int completedOrderCount;

		[ProtoMember(5)]
		public string handlerType;

		#region Public API

		public ItemLootMessage SharedItemLoot
		{
			get
			{
				return _sharedItemLoot;
			}
		}

		#endregion
	}
}
