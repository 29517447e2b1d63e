/*
 * Protobuf contract for one citizen response: its id and text key, a minimum seen interval, a city
 * hall level range, quest and unowned item conditions, a priority, a citizen type, item and spawn
 * category references and a ready-to-upgrade flag.
 */
using System;
using Belsavel.Core.Protobuf;
using Belsavel.Core;
using ProtoBuf;

namespace Belsavel.Game
{
	[Serializable]
	[ProtoContract]
	public class CitizenResponseMessage: ProtobufMessage
	{
		[ProtoMember(1)]
		public int id;

		[ProtoMember(2)]
		public string stringKey;

		[ProtoMember(3)]
		public int minSeenTimeInterval;

		[ProtoMember(4)]
		public int minCityHallLevel;

		[ProtoMember(5)]
		public int maxCityHallLevel;

		[ProtoMember(6)]
		public int unownedItemId;

		[ProtoMember(7)]
		public int[] activeQuestIds;

		[ProtoMember(8)]
		public int priority;

		[ProtoMember(9)]
		public int citizenType;

		[ProtoMember(10)]
		public int itemId;

		[ProtoMember(11)]
		public int spawnItemCategory;

		[ProtoMember(12)]
		public int spawnItemSubcategory;

		[ProtoMember(13)]
		public bool readyToUpgradeCityHall;
	}
}
