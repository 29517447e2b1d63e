/*
 * Records a regular citizen by art type and citizen type, and keeps a Unity drop position for
 * local use. Both constructors create a fresh ChangeEventMessage, because the three-argument
 * constructor chains to the parameterless one.
 */
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using UnityEngine;

namespace Belsavel.Game.ChangeEvents
{
	[ProtoContract]
	public class RegularCitizenChangeEventMessage : Belsavel.Core.Protobuf.ProtobufMessage, IChangeEvent
	{
		[ProtoMember(1, Name="changeEventMessage", IsRequired = true)]
		public ChangeEventMessage ChangeEventMessage
        {
            get;
            set;
        }
		
		[ProtoMember(2)]
		public int citizenArtType;
		
		[ProtoMember(3)]
		public int citizenType;
		
		/// <summary>
		/// This has no ProtoMember, so it is not sent. On a deserialized instance it is Vector3's
		/// default of zero.
		/// </summary>
		public Vector3 dropPosition;
		
		public RegularCitizenChangeEventMessage() : base()
		{
            ChangeEventMessage = new ChangeEventMessage();

		}
		
		public RegularCitizenChangeEventMessage(int citizenArtType, int citizenType, Vector3 dropPosition) : this()
		{
			this.citizenArtType = citizenArtType;
			this.citizenType = citizenType;
			this.dropPosition = dropPosition;
		}
	}
}
