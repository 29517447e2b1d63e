/*
 * Protobuf record for an expiration view: an image, a text, and flags for skipping the reward and
 * for showing the view.
 */
using UnityEngine;
using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

[Serializable]
[ProtoContract]
public class ExpirationViewMessage : ProtobufMessage
{
    [ProtoMember(1)]
    public string image;

    [ProtoMember(2)]
    public string text;

    [ProtoMember(3)]
    public bool skipReward;

    [ProtoMember(4)]
    public bool showExpirationView;
}
