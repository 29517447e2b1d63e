/*
 * Protobuf contract that extends a shared global craft queue message with a city hall level
 * requirement and a per-slot favor cost schedule. BaseGlobalCraftQueue creates and stores an empty
 * base message on first read when none was set.
 */
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using Belsavel.GlobalCraftQueue;
using ProtoBuf;

namespace Belsavel.Game
{
	[ProtoContract]
	public class AppGlobalCraftQueueMessage : ProtobufMessage, Belsavel.GlobalCraftQueue.IGlobalCraftQueueMessage
	{
		[ProtoMember(1, Name = "baseMessage")]
		public GlobalCraftQueueMessage _baseMessage;

		[ProtoMember(2)]
		public int requiredCityHallLevel;

		[ProtoMember(3)]
		public IntToIntDictionaryMessage unlockSlotFavorSchedule;

        public GlobalCraftQueueMessage BaseGlobalCraftQueue
        {
            get
            {
                if (_baseMessage == null)
                {
                    _baseMessage = new GlobalCraftQueueMessage();
                }

                return _baseMessage;
            }
        }

        /// <summary>
        /// Checks the schedule for the slot first and otherwise falls back to the base queue's
        /// single favor cost; with a schedule of {2: 50}, slot 2 costs 50 and slot 3 costs the base
        /// cost.
        /// </summary>
        public int UnlockSlotFavorCost(int slotIndex)
        {
            if (unlockSlotFavorSchedule != null && unlockSlotFavorSchedule.data.ContainsKey(slotIndex))
            {
                return unlockSlotFavorSchedule.data[slotIndex];
            }

            return _baseMessage.queueSlotUnlockCost.favorCost;
        }
	}
}
