/*
 * Protobuf contract for one world event badging entry: a primary and secondary item id plus a
 * category and subcategory.
 */
using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Game.WorldEvent
{
	[Serializable]
	[ProtoContract]
	public class AppWorldEventBadgingInfoMessage: ProtobufMessage
	{
		[ProtoMember(1)]
		public int ItemId;
        
		[ProtoMember(2)]
		public int SecondaryItemId;
        
		[ProtoMember(3)]
		public int Category;
        
		[ProtoMember(4)]
		public int SubCategory;
	}
}
