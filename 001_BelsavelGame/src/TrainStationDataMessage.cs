/*
 * Protobuf message with train station placement data: road position, collider center and collider
 * size as Vector3Message values, plus a default road piece index that reads as 0 when absent.
 */
using ProtoBuf;
using System;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
[Serializable]
[ProtoContract]
public class TrainStationDataMessage : ProtobufMessage 
{
    public TrainStationDataMessage () {}

    [ProtoMember(1, IsRequired = false)]
    public Vector3Message roadPosition;

    [ProtoMember(2, IsRequired = false)]
    public Vector3Message colliderCenter;

    [ProtoMember(3, IsRequired = false)]
    public Vector3Message colliderSize;
	
    [ProtoMember(4, IsRequired = false)]
    public int roadPieceDefaultIndex;
}
}
