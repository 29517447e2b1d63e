/*
 * Records the start of a city hall upgrade on one cell together with its coin cost. The cell id
 * goes into a wrapped CellChangeEventMessage, whose ChangeEventMessage this class exposes as its
 * own.
 */
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
	[ProtoContract]
	public class CityHallUpgradeStartChangeEventMessage : Belsavel.Core.Protobuf.ProtobufMessage, IChangeEvent
	{
		[ProtoMember(1, IsRequired = true)]
		public CellChangeEventMessage cellChangeEventMessage;
		
		[ProtoMember(2, IsRequired = true)]
		public int coinCost;
		
		public CityHallUpgradeStartChangeEventMessage() : base()
		{
		}
		
		public CityHallUpgradeStartChangeEventMessage(ulong cellId, int coinCost_) : base()
		{
			cellChangeEventMessage = new CellChangeEventMessage(cellId);
			coinCost = coinCost_;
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
