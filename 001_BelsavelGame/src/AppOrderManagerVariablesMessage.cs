/*
 * Protobuf contract bundling order board assignment tuning: point weights for new item promotion,
 * stacked items, differing items and amounts, non-factory-locked requirements and mismatched
 * difficulty, a promotion priority chance, mastery star thresholds for relaxing strict or loose
 * matching, and factory-locked craft settings.
 */
using Belsavel.Core.Protobuf;
using System;
using ProtoBuf;

namespace Belsavel.Game
{
	[Serializable]
	[ProtoContract]
	public class AppOrderManagerVariablesMessage: ProtobufMessage
	{
		[ProtoMember( 1 )]
		public AppOrderBoardFeaturedCraftItemIds orderBoardFeaturedCraftItemIds;
		
		[ProtoMember( 2 )]
		public int orderBoardOrderAssignmentPointsForNewItemPromotion;

		[ProtoMember( 3 )]
		public int orderBoardOrderAssignmentPointsForStackedAbsorb;

		[ProtoMember( 4 )]
		public int orderBoardOrderAssignmentPointsForStackedNotAbsorb;

		[ProtoMember( 5 )]
		public float orderBoardAssignmentNewItemPromotionPriorityChancePercentage;

		/// <summary>
		/// Tags 6, 7 and 12 hold int-to-int dictionary messages; each field stays null when the
		/// serialized message omits it.
		/// </summary>
		[ProtoMember( 6 )]
		public IntToIntDictionaryMessage masteryStarsThresholdsToIgnoreStrictMatching;

		[ProtoMember( 7 )]
		public IntToIntDictionaryMessage masteryStarsThresholdsToIgnoreLooseMatching;

		[ProtoMember( 8 )]
		public int orderBoardOrderAssignmentPointsForDifferentItems;

		[ProtoMember( 9 )]
		public int orderBoardOrderAssignmentPointsForDifferentItemAmounts;

		[ProtoMember( 10 )]
		public int orderBoardOrderAssignmentPointsForNotFactoryLockedRequirements;

		[ProtoMember( 11 )]
		public int factoryLockedCraftAssignmentMinBuffer;

		[ProtoMember( 12 )]
		public IntToIntDictionaryMessage nonFactoryLockedCraftAssignments;

		[ProtoMember( 13 )]
		public int orderBoardOrderAssignmentNegativePointsForNonMatchingDifficulty;

	}
}
