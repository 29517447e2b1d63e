using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

/// <summary>
/// A step of a quest's conversation: the two characters' images, which of them speaks, and what
/// is said.
/// </summary>
[ProtoContract]
public class IllustrationViewMessage : ProtobufMessage
{
    [ProtoMember(1)]
    public string leftImage;

    [ProtoMember(2)]
    public string rightImage;

    [ProtoMember(3)]
    public string text;

    [ProtoMember(4)]
    public bool leftImageHighlighted;
}

/// <summary>
/// A quest's intro: the guide's image and text, the seconds it waits once queued, and whether it
/// shows on its own when the quest starts.
/// </summary>
[ProtoContract]
public class IntroViewMessage : ProtobufMessage
{
    [ProtoMember(1)]
    public string image;

    [ProtoMember(2)]
    public string text;

    [ProtoMember(3)]
    public float delay;

    [ProtoMember(4)]
    public bool mandatory;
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
