/*
 * Maps each order difficulty to an ideal percentage spread. The serialized field _schedule is read
 * through Schedule, which creates an empty map on first use so that lookups never meet null.
 */
using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
	[Serializable]
	[ProtoContract]
	public class OrderDifficultySpreadScheduleMessage : Belsavel.Core.Protobuf.ProtobufMessage
	{		
		/// <summary>
		/// This is public so the serializer can fill it under the name "schedule". Code should go
		/// through Schedule instead.
		/// </summary>
		[ProtoMember(1, Name="schedule")]
		public IntToFloatDictionaryMessage _schedule;
		public IntToFloatDictionaryMessage Schedule
		{
			get
			{
				if (object.ReferenceEquals(_schedule, null))
				{
					_schedule = new IntToFloatDictionaryMessage();
				}
				return _schedule;
			}
		}
		
		public OrderDifficultySpreadScheduleMessage() : base()
		{
		}
		
		/// <summary>
		/// When the difficulty has no entry, TryGetValue leaves outValue at 0, so the method
		/// returns 0.0.
		/// </summary>
		public float GetIdealPercentageSpreadForDifficulty(int difficulty)
		{
			float outValue = 0.0f;
			Schedule.data.TryGetValue(difficulty, out outValue);
			
			return outValue;
		}
	}
}
