/*
 * Serializable protobuf record describing one board expansion: its id, x and z position, width and
 * height, several costs, maturity, minimum level, direction, permit count, flags and board
 * version. The field numbers 1 to 15 fix the wire layout, so renumbering or reusing one breaks
 * reading of data written with the old layout.
 */
using UnityEngine;
using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard
{
    using Belsavel.Core.Global;

    [Serializable]
    [ProtoContract]
    public class ExpansionMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int expansionId;

        [ProtoMember(2)]
        public int x;
        
        [ProtoMember(3)]
        public int z;
        
        [ProtoMember(4)]
        public int width;
        
        [ProtoMember(5)]
        public int height;

        [ProtoMember(6)]
        public int groupSize;
        
        [ProtoMember(7)]
        public int cost;

        [ProtoMember(8)]
        public int favorCost;
        
        [ProtoMember(9)]
        public int maturity;
        
        [ProtoMember(10)]
        public int fertilizeCost;
        
        [ProtoMember(11)]
        public int minLevel;
        
        [ProtoMember(12)]
        public int direction;

        [ProtoMember(13)]
        public int numPermits;

        [ProtoMember(14)]
        public int flags;
        
        [ProtoMember(15)]
        public int boardVersion;
    }
}
