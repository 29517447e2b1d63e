/*
 * Protobuf contract for a timed order set: its orders, upgrade level and schedule index, locked
 * message text, guide image, name and description, loot reward icons, a reward tier, and reward
 * and timer components.
 */
using Belsavel.Core.Protobuf;
using Belsavel.EntityComponentSystem;
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Belsavel.Game
{
	[Serializable]
	[ProtoContract]
	public class AppTimedOrderSetMessage: ProtobufMessage
	{
        [ProtoMember(1)]
        public List<AppTimedOrderMessage> orders;

		[ProtoMember(2)]
		public int upgradeLevel;

		[ProtoMember(3)]
		public int scheduleIndex;

        [ProtoMember(4)]
        public string lockedMessageHeader;

        [ProtoMember(5)]
        public string lockedMessageDescription;

        [ProtoMember(6)]
        public string guideImageName;

        [ProtoMember(7)]
        public string guideName;

        [ProtoMember(8)]
        public string guideInfoDescription;

        [ProtoMember(9)]
        public List<string> lootRewardIcons;

        [ProtoMember(10)]
        public int rewardTier;

		/// <summary>
		/// Component messages sit at tags 100 and 101, apart from the data fields at 1 to 10, so
		/// data tags above 10 can be added without clashing.
		/// </summary>
		[ProtoMember(100)]
		public RewardComponentMessage rewardComponentMessage;

        [ProtoMember(101)]
        public AppTimerComponentMessage AppTimerComponentMessage;
	}
}
