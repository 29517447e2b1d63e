using System.Collections.Generic;
using ProtoBuf;

namespace Belsavel.Social.ChangeEvents
{
/// <summary>
/// <para>This message is SEND ONLY.</para>
/// 
/// <para>
/// Send a gift to another user.
/// </para>
/// </summary>
[ProtoContract]
public class SendGiftChangeEventMessage : Belsavel.Core.Protobuf.ProtobufMessage, Belsavel.Core.ChangeEvents.IChangeEvent {

	public SendGiftChangeEventMessage() {}
	/// <summary>
	/// The list is stored by reference, so changing it later changes this message too.
	/// </summary>
	public SendGiftChangeEventMessage(List<string> toProfileIds, int giftItemId) : this() {
        this.ChangeEventMessage = new Belsavel.Core.ChangeEvents.ChangeEventMessage();
        this.toProfileIds = toProfileIds;
        this.giftItemId = giftItemId;
    }

	
	// The main generic change event wrapper
	[ProtoMember(1, Name="changeEventMessage", IsRequired=true)] public Belsavel.Core.ChangeEvents.ChangeEventMessage ChangeEventMessage {get; set;}

	/// <summary>Receiving end to send gift to. Profile ids are for platform network friend ids.
	/// </summary>
	[ProtoMember(2)] public List<string> toProfileIds;
	/// <summary>Id of the item to gift.
	/// </summary>
	[ProtoMember(3)] public int giftItemId;
}
}
