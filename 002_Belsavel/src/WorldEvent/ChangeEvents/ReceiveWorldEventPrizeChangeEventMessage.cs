using ProtoBuf;

namespace Belsavel.WorldEvent.ChangeEvents {
[ProtoContract]
public class ReceiveWorldEventPrizeChangeEventMessage : Belsavel.Core.Protobuf.ProtobufMessage, Belsavel.Core.ChangeEvents.IChangeEvent
{
   public ReceiveWorldEventPrizeChangeEventMessage() {}
   /// <summary>
   /// Builds the ChangeEventMessage wrapper. Only the parameterless constructor leaves it null, so
   /// a default-constructed instance serializes without its required field 1 unless it gets set
   /// first.
   /// </summary>
   public ReceiveWorldEventPrizeChangeEventMessage(int worldEventId, WorldEventItemRewardMessage itemReward, int threshold, int userCount, bool forCommunity) : this() {
      this.ChangeEventMessage = new Belsavel.Core.ChangeEvents.ChangeEventMessage();
      this.worldEventId = worldEventId;
      this.itemReward = itemReward;
      this.threshold = threshold;
      this.userCount = userCount;
      this.forCommunity = forCommunity;
   }
	
   // The main generic change event wrapper
   [ProtoMember(1, Name="changeEventMessage", IsRequired=true)] public Belsavel.Core.ChangeEvents.ChangeEventMessage ChangeEventMessage {get; set;}
   
   /// <summary>
   /// Fields 2 to 6 are optional and fall back to protobuf defaults, zero and false, when absent.
   /// </summary>
   [ProtoMember(2)] public int worldEventId;
   [ProtoMember(3)] public WorldEventItemRewardMessage itemReward;
   [ProtoMember(4)] public int threshold;
   [ProtoMember(5)] public int userCount;
   [ProtoMember(6)] public bool forCommunity;
}
} /*Belsavel.WorldEvent.ChangeEvents*/
