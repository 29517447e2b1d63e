/*
 * Holds one progression hint as plain serialized data: an id, a string key, a minimum seen
 * interval, city hall level bounds, an unowned item, active quest ids, a population mastery star
 * difference, a priority, an action string and a ready-to-upgrade flag. The class has no logic, so
 * any meaning of these limits is applied by the code that reads it.
 */
using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
	[Serializable]
	[ProtoContract]
	public class ProgressionHintMessage : Belsavel.Core.Protobuf.ProtobufMessage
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
		public float populationMasteryStarDifference;
		
		[ProtoMember(9)]
		public int priority;
		
		[ProtoMember(10)]
		public string action;
		
		[ProtoMember(11)]
		public bool readyToUpgradeCityHall;
		
		public ProgressionHintMessage() : base()
		{
		}
	}
}
