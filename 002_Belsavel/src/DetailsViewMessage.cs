/*
 * Serializable protobuf pair of a text string and an image string.
 */
using UnityEngine;
using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

[Serializable]
[ProtoContract]
public class DetailsViewMessage : ProtobufMessage
{
    [ProtoMember(1)]
    public string text;

    [ProtoMember(2)]
    public string image;
}
