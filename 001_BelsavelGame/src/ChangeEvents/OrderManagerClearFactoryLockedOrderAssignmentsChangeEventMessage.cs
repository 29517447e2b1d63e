/*
 * Records that the factory-locked order assignments for one industry subcategory were cleared. The
 * event is built with the parameterless constructor and filled with Initialize, and each call to
 * Initialize also renews the ChangeEventMessage.
 */
using System;
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
	[Serializable]
	[ProtoContract]
	public class OrderManagerClearFactoryLockedOrderAssignmentsChangeEventMessage : Belsavel.Core.Protobuf.ProtobufMessage, IChangeEvent
	{
		[ProtoMember(1, Name="changeEventMessage", IsRequired = true)]
		public ChangeEventMessage ChangeEventMessage
        {
            get;
            set;
        }
		
		[ProtoMember(2)]
		public int industrySubcategory;
		
		public OrderManagerClearFactoryLockedOrderAssignmentsChangeEventMessage() : base()
		{
            // This keeps required field 1 set for an instance that is never passed to Initialize.
            ChangeEventMessage = new ChangeEventMessage();
		}
		
		public void Initialize(int industrySubcategory)
		{
            ChangeEventMessage = new ChangeEventMessage();
            this.industrySubcategory = industrySubcategory;
		}
	}
}
