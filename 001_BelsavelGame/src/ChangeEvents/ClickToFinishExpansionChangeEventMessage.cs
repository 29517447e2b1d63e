/*
 * Records a click that finishes the expansion with the given id. The event carries its own fresh
 * ChangeEventMessage and the expansion id as field 2.
 */
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
	[ProtoContract]
	public class ClickToFinishExpansionChangeEventMessage : Belsavel.Core.Protobuf.ProtobufMessage, IChangeEvent
	{
		[ProtoMember(1, Name="changeEventMessage", IsRequired = true)]
		public ChangeEventMessage ChangeEventMessage
        {
            get;
            set;
        }
		
		[ProtoMember(2)]
		public int expansionId;
		
		/// <summary>
		/// This leaves ChangeEventMessage null. Only the int constructor creates one, although
		/// field 1 is marked required.
		/// </summary>
		public ClickToFinishExpansionChangeEventMessage() : base()
		{
		}
		
		public ClickToFinishExpansionChangeEventMessage(int expansionId) : this()
		{
            ChangeEventMessage = new ChangeEventMessage();
            this.expansionId = expansionId;
		}
	}
}
