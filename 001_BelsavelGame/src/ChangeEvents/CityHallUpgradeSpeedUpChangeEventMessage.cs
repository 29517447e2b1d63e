/*
 * Records that a city hall upgrade on one cell was sped up, and at what cost. The event wraps a
 * CellChangeEventMessage built from the cell id and passes that message's ChangeEventMessage
 * through IChangeEvent.
 */
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
	[ProtoContract]
	public class CityHallUpgradeSpeedUpChangeEventMessage : Belsavel.Core.Protobuf.ProtobufMessage, IChangeEvent
	{
		[ProtoMember(1, IsRequired = true)]
		public CellChangeEventMessage cellChangeEventMessage;
		
		[ProtoMember(2, IsRequired = true)]
		public int cost;
		
		public CityHallUpgradeSpeedUpChangeEventMessage() : base()
		{
		}
		
		public CityHallUpgradeSpeedUpChangeEventMessage(ulong cellId, int cost_) : base()
		{
			cellChangeEventMessage = new CellChangeEventMessage(cellId);
			cost = cost_;
		}

		#region IChangeEvent

		/// <summary>
		/// This reads through cellChangeEventMessage, so it throws while that field is null, as it
		/// is right after the parameterless constructor.
		/// </summary>
		public ChangeEventMessage ChangeEventMessage
		{
			get { return cellChangeEventMessage.ChangeEventMessage; }
		}
#endregion
	}
}
