/*
 * Holds a mastery-star range that includes its minimum and excludes its maximum.
 */
using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
	[Serializable]
	[ProtoContract]
	public class MasteryStarsRangeMessage : Belsavel.Core.Protobuf.ProtobufMessage
	{
		
		[ProtoMember(1)]
		public int masteryStarsMinInclusive;
		
		[ProtoMember(2)]
		public int masteryStarsMaxExclusive;
		
		public MasteryStarsRangeMessage() : base()
		{
		}
		
		public bool IsInRange(int masteryStars)
		{
			// For example, with min 3 and max 6, the values 3, 4 and 5 are in range but 6 is not.
			// When max is less than or equal to min, no value is in range.
			return masteryStars >= masteryStarsMinInclusive && masteryStars < masteryStarsMaxExclusive;
		}
	}
}
