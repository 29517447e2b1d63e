/*
 * Protobuf contract for an item's game data: it pairs the shared item and cell board item messages
 * with unlock costs, item limits, source info, display and population values, city hall, expansion
 * and mastery requirements, container slot counts, collider geometry and tap audio.
 */
using System;
using Belsavel.Core.Protobuf;
using Belsavel.Items;
using ProtoBuf;

namespace Belsavel.Game
{
	[Serializable]
	[ProtoContract]
	public class AppItemMessage: ProtobufMessage
	{
		[ProtoMember( 1 )]
		public ItemMessage baseItem;
		
		[ProtoMember( 2 )]
		public CellBoardItemMessage cellboardItem;
		
		[ProtoMember( 3 )]
		public int unlockCost;
		
		[ProtoMember( 4 )]
		public int unlockFavorCost;
		
		[ProtoMember( 5 )]
		public IntToIntDictionaryMessage itemLimits;

		[ProtoMember( 6 )]
		public SourceInfoMessage sourceInfo;

		[ProtoMember( 7 )]
		public int displayOrder;

		[ProtoMember( 8 )]
		public int population;

		[ProtoMember( 9 )]
		public int requiredCityHallLevel;

		[ProtoMember( 10 )]
		public int bonusMasteryStars;

		[ProtoMember( 11 )]
		public bool isRotatable;

		[ProtoMember( 12 )]
		public int requiredExpansionId;
		
		[ProtoMember( 13 )]
		public string flavorText;

		[ProtoMember( 14 )]
		public int totalContainerSlots;

		/// <summary>
		/// Tags, not field names, identify members on the wire, so tag 15 stays unused here and
		/// changing any existing number would misread previously serialized data.
		/// </summary>
		[ProtoMember( 16 )]
		public int initialUnlockedContainerSlots;

		[ProtoMember( 17 )]
		public bool shouldUseThumbnail;

		[ProtoMember( 18 )]
		public Vector3Message colliderSize;

		[ProtoMember( 19 )]
		public Vector3Message colliderOffset;

		[ProtoMember( 20 )]
		public string audioActionOnTap;

		[ProtoMember( 21 )]
		public int containerRevenueAmount;

		[ProtoMember( 22 )]
		public int requiredMasteryStars;
	}
}
