/*
 * Protobuf cell change event signalling that a city hall upgrade finished on a given cell; both
 * interface members read through the single wrapped CellChangeEventMessage.
 */
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using Belsavel.CellBoard;
using ProtoBuf;

namespace Belsavel.Game.ChangeEvents
{
	[ProtoContract]
	public class CityHallUpgradeCompleteChangeEventMessage : ProtobufMessage, ICellChangeEvent
	{
		#region Constructors

		public CityHallUpgradeCompleteChangeEventMessage()
			: base()
		{
		}

		public CityHallUpgradeCompleteChangeEventMessage(ulong cellId)
			: this()
		{
			this.cellChangeEventMessage = new CellChangeEventMessage(cellId);
		}

		#endregion

		#region ICellChangeEvent API

		[ProtoMember(1, IsRequired = true)]
		public CellChangeEventMessage cellChangeEventMessage;

		public CellChangeEventMessage CellChangeEventMessage
		{
			get { return this.cellChangeEventMessage; }
		}

		#endregion

		#region IChangeEvent API

		/// <summary>
		/// Dereferences cellChangeEventMessage, so it needs the cellId constructor or
		/// deserialization to have set it; after the parameterless constructor alone it throws.
		/// </summary>
		public ChangeEventMessage ChangeEventMessage
		{
			get { return this.cellChangeEventMessage.ChangeEventMessage; }
		}

		#endregion
	}
}
