/*
 * Wraps another message as a type key plus its serialized bytes, so a receiver can choose how to
 * decode the payload from the key.
 */
using ProtoBuf;

namespace Belsavel.Core.Protobuf
{
[ProtoContract]
public class SelfDescribingProtobufMessage : ProtobufMessage {
    
    public SelfDescribingProtobufMessage() {}
    public SelfDescribingProtobufMessage(ISerializableByteArray message) : this() {
        this.messageType = message.GetSerializationKey();
        this.messageData = message.Serialize();
    }

    [ProtoMember(1, IsRequired = true)]
    public string messageType;

    [ProtoMember(2, IsRequired = true)]
    public byte[] messageData;
}
}
