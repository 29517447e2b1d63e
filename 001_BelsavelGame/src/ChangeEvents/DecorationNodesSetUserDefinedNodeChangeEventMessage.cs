/*
 * Records that a user chose a node id for one node index on a decoration cell. Callers build the
 * event with the parameterless constructor and then fill it with Initialize, instead of passing
 * values to a constructor.
 */
using System;
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
	[Serializable]
	[ProtoContract]
	public class DecorationNodesSetUserDefinedNodeChangeEventMessage : Belsavel.Core.Protobuf.ProtobufMessage, IChangeEvent
	{
		[ProtoMember(1, Name="changeEventMessage", IsRequired = true)]
		public ChangeEventMessage ChangeEventMessage
        {
            get;
            set;
        }
		
		[ProtoMember(2)]
		public ulong cellId;
		
		[ProtoMember(3)]
		public int nodeIndex;
		
		[ProtoMember(4)]
		public int nodeId;
		
		/// <summary>
		/// A ChangeEventMessage is created here so that required field 1 is set even if Initialize
		/// is never called.
		/// </summary>
		public DecorationNodesSetUserDefinedNodeChangeEventMessage() : base()
		{
            ChangeEventMessage = new ChangeEventMessage();
		}
		
		public void Initialize(ulong cellId, int nodeIndex, int nodeId)
		{
            // This replaces the constructor's message, so each call to Initialize leaves a
            // brand-new ChangeEventMessage.
            ChangeEventMessage = new ChangeEventMessage();
            this.cellId = cellId;
            this.nodeIndex = nodeIndex;
            this.nodeId = nodeId;
		}
	}
}
