/*
 * Holds three display strings for a reward: hint, image and text. Each is optional on the wire.
 */
using System;
using ProtoBuf;

[System.Serializable]
[ProtoContract]
public class RewardViewMessage : Belsavel.Core.Protobuf.ProtobufMessage {
    
    [ProtoMember(1)]
    public string hint;
    [ProtoMember(2)]
    public string image;
    [ProtoMember(3)]
    public string text;

}
