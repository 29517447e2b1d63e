/*
 * Protobuf contract for one city hall level: its population and mastery star requirements, upgrade
 * coin cost, build maturity and speed-up cost.
 */
using System;
using Belsavel.Core.Protobuf;
using Belsavel.CityHall;
using ProtoBuf;

namespace Belsavel.Game
{
	[Serializable]
	[ProtoContract]
	public class CityHallLevelMessage: ProtobufMessage
	{
		[ProtoMember(1)]
		public int id;

		[ProtoMember(2)]
		public int requiredPopulation;

		[ProtoMember(3)]
		public int requiredMasteryStars;

		[ProtoMember(4)]
		public int upgradeCoinCost;

		[ProtoMember(5)]
		public int buildMaturity;

		[ProtoMember(6)]
		public int buildSpeedUpCost;
	}
}
