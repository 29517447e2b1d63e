using Belsavel.CellBoard;
using Belsavel.Core.ChangeEvents;
using Belsavel.Loot;
using UnityEngine;

namespace Belsavel.Game.ChangeEvents
{
    /// <summary>
    /// A business order delivered or discarded; its loot drops at the business.
    /// </summary>
    public class OrderManagerCompleteOrderChangeEvent : IChangeEvent, IChangeEventWrapper<OrderManagerCompleteOrderChangeEventMessage>, ILootDropChangeEvent
    {
        private OrderManagerCompleteOrderChangeEventMessage _message;

        public ChangeEventMessage ChangeEventMessage
        {
            get { return _message.ChangeEventMessage; }
        }

        public void SetChangeEvent(OrderManagerCompleteOrderChangeEventMessage changeEvent)
        {
            _message = changeEvent;
        }

        public byte[] Serialize()
        {
            return _message.Serialize();
        }

        public void Deserialize(byte[] message)
        {
            _message.Deserialize(message);
        }

        public string GetSerializationKey()
        {
            return _message.GetSerializationKey();
        }

        /// <summary>
        /// Version, time and order hash joined, as the timed order set's drops are.
        /// </summary>
        public string LootHashPrefix()
        {
            return _message.ChangeEventMessage.version.ToString() + _message.ChangeEventMessage.time.ToString() + _message.orderHash;
        }

        public string EventName()
        {
            return _message.GetType().Name;
        }

        /// <summary>
        /// Where the business stands, or the origin when it is not on the board.
        /// </summary>
        public Vector3 DropPosition()
        {
            Cell cell = Cell.GetCellWithCellId(_message.cellId);
            return cell != null ? cell.transform.position : Vector3.zero;
        }
    }

    /// <summary>
    /// A tap on a citizen walking the town; its loot drops where the citizen was.
    /// </summary>
    public class RegularCitizenChangeEvent : IChangeEvent, IChangeEventWrapper<RegularCitizenChangeEventMessage>, ILootDropChangeEvent
    {
        private RegularCitizenChangeEventMessage _message;

        public ChangeEventMessage ChangeEventMessage
        {
            get { return _message.ChangeEventMessage; }
        }

        public void SetChangeEvent(RegularCitizenChangeEventMessage changeEvent)
        {
            _message = changeEvent;
        }

        public byte[] Serialize()
        {
            return _message.Serialize();
        }

        public void Deserialize(byte[] message)
        {
            _message.Deserialize(message);
        }

        public string GetSerializationKey()
        {
            return _message.GetSerializationKey();
        }

        public string LootHashPrefix()
        {
            return _message.ChangeEventMessage.version.ToString() + _message.ChangeEventMessage.time.ToString() + _message.citizenType;
        }

        public string EventName()
        {
            return _message.GetType().Name;
        }

        public Vector3 DropPosition()
        {
            return _message.dropPosition;
        }
    }
}
