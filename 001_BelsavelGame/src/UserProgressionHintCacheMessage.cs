/*
 * Protobuf cache of progression hint state: last-seen times per hint id and a daily seen count.
 * The outer message wraps a UserResponseTextLastSeen dictionary. That dictionary copies the
 * caller's map when built and gives existence checks, reads that default to zero, and overwrites
 * over the inherited data field.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;
using System;
using System.Collections.Generic;
using Belsavel.Core;

namespace Belsavel.Game
{
    [Serializable]
    [ProtoContract]
    public class UserProgressionHintCacheMessage : ProtobufMessage
    {
        public UserProgressionHintCacheMessage()
        {
        }

        public UserProgressionHintCacheMessage(Dictionary<int, long> givenResponseTextLastSeenDictionary, int dailySeenCount)
            : this()
        {
            userResponseTextLastSeen = new UserResponseTextLastSeen(givenResponseTextLastSeenDictionary);
            this.dailySeenCount = dailySeenCount;
        }

        public Dictionary<int, long> GetUserResponseTextLastSeenDictionary()
        {
            // Throws when userResponseTextLastSeen is null, as it is after the parameterless
            // constructor without deserialization.
            return userResponseTextLastSeen.GetDictionary();
        }

        [ProtoMember(1, IsRequired = false)]
        public UserResponseTextLastSeen userResponseTextLastSeen;
        [ProtoMember(2, IsRequired = false)]
        public int dailySeenCount;
    }

    [Serializable]
    [ProtoContractTemplate()]
    public class UserResponseTextLastSeen : ProtobufDictionary<Int32, Int64>
    {
        public UserResponseTextLastSeen()
        { 
        }

        public UserResponseTextLastSeen(Dictionary<int, long> givenResponseTextLastSeenDictionary)
            : this()
        {
            // Copies the entries, so later edits to the caller's map do not reach this one. A null
            // argument makes the Dictionary constructor throw ArgumentNullException.
            data = new Dictionary<Int32, Int64>(givenResponseTextLastSeenDictionary);
        }

        public bool UserResponseTextLastSeenExists(int hintId)
        {
            return data != null && data.ContainsKey(hintId);
        }

        public Int64 GetValueById(int hintId)
        {
            // Returns 0 both for a missing id and when data is null, so a stored 0 looks the same
            // as no entry.
            if (!UserResponseTextLastSeenExists(hintId))
            {
                return 0;
            }

            return data[hintId];
        }

        public void UpdateUserResponseTextLastSeen(Int32 hintId, Int64 time)
        {
            // Adds the entry or overwrites an existing one. Unlike the readers, this step needs
            // data to be non-null.
            data[hintId] = time;
        }

        public Dictionary<int, long> GetDictionary()
        {
            // Returns the live dictionary rather than a copy, so a caller's edits change this
            // message's state.
            return data;
        }
    }
}
