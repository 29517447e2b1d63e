/*
 * Protobuf contract mapping game milestones to platform achievement id strings: int-keyed
 * dictionaries for owning houses, civic buildings, businesses, containers, industry buildings and
 * landmarks, for reaching population, unlocking expansions and upgrading the city hall, plus one
 * achievement for owning a given set of items.
 */
using Belsavel.Core.Protobuf;
using System;
using ProtoBuf;

namespace Belsavel.Game
{
	[Serializable]
	[ProtoContract]
	public class AppPlatformAchievementsMessage : ProtobufMessage
	{
		[ProtoMember( 1 )]
		public IntToStringDictionaryMessage ownedHouseAchievementIds;

		[ProtoMember( 2 )]
		public IntToStringDictionaryMessage ownedCivicBuildingAchievementIds;

		[ProtoMember( 3 )]
		public IntToStringDictionaryMessage ownedBusinessAchievementIds;

		[ProtoMember( 4 )]
		public IntToStringDictionaryMessage reachedPopulationAchievementIds;

		[ProtoMember( 5 )]
		public IntToStringDictionaryMessage unlockedExpansionAchievementIds;

		[ProtoMember( 6 )]
		public IntToStringDictionaryMessage ownedHouseContainersAchievementIds;

		[ProtoMember( 7 )]
		public IntToStringDictionaryMessage ownedIndustryBuildingsAchievementIds;

		[ProtoMember( 8 )]
		public IntToStringDictionaryMessage ownedLandmarksAchievementIds;

		[ProtoMember( 9 )]
		public IntToStringDictionaryMessage cityHallUpgradeAchievementIds;

		/// <summary>
		/// Pairs with tag 11: the item ids listed here go with that single achievement id string.
		/// </summary>
		[ProtoMember( 10 )]
		public int[] itemIdsForOwnSpecificItemsAchievement;

		[ProtoMember( 11 )]
		public string ownSpecificItemsAchievementId;
	}
}
