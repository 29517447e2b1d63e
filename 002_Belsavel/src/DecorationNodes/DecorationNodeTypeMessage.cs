/*
 * Protobuf list of decoration node type entries whose weights are summed once into a cached total.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.DecorationNodes
{
    [Serializable]
    [ProtoContract]
    public class DecorationNodeTypeMessage : ProtobufMessage
    {
        [ProtoMember(1, Name="decorationNodeTypeEntries")]
        public List<DecorationNodeTypeEntryMessage> _decorationNodeTypeEntries;
        /// <summary>
        /// Creates the list on first access, so callers never get null even when the data held no
        /// entries.
        /// </summary>
        public List<DecorationNodeTypeEntryMessage> DecorationNodeTypeEntries
        {
            get
            {
                if (_decorationNodeTypeEntries == null)
                {
                    _decorationNodeTypeEntries = new List<DecorationNodeTypeEntryMessage>();
                }
                return _decorationNodeTypeEntries;
            }
        }

        /// <summary>
        /// Cache for TotalWeight. It stays null until the first read.
        /// </summary>
        private uint? _totalWeight;
        public uint TotalWeight
        {
            get
            {
                // The sum is computed once and kept, so later changes to the list are not
                // reflected. For example, weights 2, 3 and 5 give 10, and 10 is still returned
                // after a fourth entry is added. An empty list gives 0.
                if (!_totalWeight.HasValue)
                {
                    _totalWeight = 0;
                    for (int i = 0; i < DecorationNodeTypeEntries.Count; i++)
                    {
                        _totalWeight += DecorationNodeTypeEntries[i].weight;
                    }
                }
                return _totalWeight.Value;
            }
        }
    }
}
