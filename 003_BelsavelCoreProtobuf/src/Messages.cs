using ProtoBuf;
using Belsavel.Core.Protobuf;

[ProtoContract]
public class IllustrationViewMessage : ProtobufMessage
{
}

[ProtoContract]
public class IntroViewMessage : ProtobufMessage
{
}

[ProtoContract]
public class QuestRewardsMessage : ProtobufMessage
{
}
