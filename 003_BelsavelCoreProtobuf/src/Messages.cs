using System.Collections.Generic;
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

/// <summary>
/// What completing a quest gives: coins and items.
/// </summary>
[ProtoContract]
public class QuestRewardsMessage : ProtobufMessage
{
    [ProtoMember(1)]
    public int cash;

    [ProtoMember(2)]
    public List<Belsavel.Items.ItemQuantityMessage> items;
}
