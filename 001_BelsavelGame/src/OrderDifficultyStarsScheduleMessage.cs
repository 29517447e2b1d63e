/*
 * Maps difficulties to mastery-star ranges and finds the difficulty whose range holds a given star
 * count.
 */
using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
	[Serializable, ProtoContractTemplate]
	public class OrderDifficultyStarsScheduleMessage : ProtobufDictionary<int, MasteryStarsRangeMessage>
	{
		public OrderDifficultyStarsScheduleMessage() : base()
		{
		}
		
		/// <summary>
		/// This returns the first key whose range contains masteryStars, or 0 when data is null or
		/// no range matches. For example, with {1: [0,10), 2: [10,20)} and 15, the result is 2. A
		/// key of 0 cannot be told apart from no match.
		/// </summary>
		public int GetDifficultyForMasteryStars(int masteryStars)
		{
			if(object.ReferenceEquals(data, null))
			{
				return 0;
			}
			
			// If ranges overlap, the enumeration order of data decides which difficulty is
			// returned.
			foreach(var curDifficultyStarsPair in data)
			{
				var starsRange = curDifficultyStarsPair.Value;
				if(starsRange.IsInRange(masteryStars))
				{
					return curDifficultyStarsPair.Key;
				}
			}
			
			return 0;
		}
	}
}
