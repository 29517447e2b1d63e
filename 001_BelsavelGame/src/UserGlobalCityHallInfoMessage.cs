/*
 * Protobuf message for a user's city hall state: level id, upgrade status, upgrade start time and
 * last revenue collection time. A status of 0 maps to CityHallUpgradeStatus.None.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;
using System;

namespace Belsavel.Game
{
    [Serializable]
    [ProtoContract]
    public class UserGlobalCityHallInfoMessage : ProtobufMessage
    {
        public UserGlobalCityHallInfoMessage() { }

        [ProtoMember(1)]
        public int cityHallLevelId;

        [ProtoMember(2)]
        public int upgradeStatus;           //This is actually a CityHallUpgradeStatus type

        [ProtoMember(3)]
        public long upgradeStartTime;

        [ProtoMember(4)]
        public long lastRevenueCollectionTime;
    }
}
