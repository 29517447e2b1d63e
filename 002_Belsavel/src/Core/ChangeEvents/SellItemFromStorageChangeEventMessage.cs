using ProtoBuf;

namespace Belsavel.Core.ChangeEvents
{
/// <summary>
/// <para>This message is SEND ONLY.</para>
/// 
/// <para>
/// Change to sell an item from the player's storage.
/// </para>
/// </summary>
[ProtoContract]
public class SellItemFromStorageChangeEventMessage : Belsavel.Core.Protobuf.ProtobufMessage, IChangeEvent {
	
	/// <summary>
	/// The parameterless constructor builds the wrapper too, so every constructor chain produces
	/// one.
	/// </summary>
	public SellItemFromStorageChangeEventMessage(){this.ChangeEventMessage = new ChangeEventMessage();}

	/// <summary>
	/// Shortcut for sending quantity = 1.
	/// </summary>
	public SellItemFromStorageChangeEventMessage(int itemId) : this(itemId, 1){}

	public SellItemFromStorageChangeEventMessage(int itemId, int quantity) : this() {
		// This creates the wrapper a second time and replaces the one this() already made.
		this.ChangeEventMessage = new ChangeEventMessage();
		this.itemId = itemId;
		this.quantity = quantity;
	}

	// The main generic change event wrapper
	[ProtoMember(1, Name="changeEventMessage", IsRequired=true)]
	public ChangeEventMessage ChangeEventMessage {get; set;}

	/// <summary>ID of the item to sell from storage.
	/// </summary>
	[ProtoMember(2)]
	[S8ServerDefaultValue(0)]
	public int itemId;
	/// <summary>The number of items to sell.
	/// </summary>
	[ProtoMember(3)]
	public int quantity;
}
}
