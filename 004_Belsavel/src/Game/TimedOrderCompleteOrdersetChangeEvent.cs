/*
 * Wraps a completed-order-set change event message so it can serve as a generic change event, be
 * serialized, and drive a loot drop. Every member forwards to the wrapped message. That message
 * must be supplied by the parameterised constructor or by SetChangeEvent before any other call.
 */
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using Belsavel.Loot;
using UnityEngine;

namespace Belsavel.Game
{
public class TimedOrderCompleteOrdersetChangeEvent : IChangeEvent, IChangeEventWrapper<TimedOrderCompleteOrdersetChangeEventMessage>, ILootDropChangeEvent
{
    TimedOrderCompleteOrdersetChangeEventMessage _message;

    public TimedOrderCompleteOrdersetChangeEvent()
    {
    }

    public TimedOrderCompleteOrdersetChangeEvent(TimedOrderCompleteOrdersetChangeEventMessage message)
    {
        this.SetChangeEvent(message);
    }

    #region IChangeEvent

    public ChangeEventMessage ChangeEventMessage
    {
        get { return _message.ChangeEventMessage; }
    }

    #endregion


    #region IChangeEventWrapper<TimedOrderCompleteOrdersetChangeEventMessage>

    public void SetChangeEvent(TimedOrderCompleteOrdersetChangeEventMessage changeEventMessage)
    {
        _message = changeEventMessage;
    }

    #endregion

    #region ISerializableByteArray

    public byte[] Serialize()
    {
        return _message.Serialize();
    }

    public void Deserialize(byte[] message)
    {
        // Fills the already wrapped message in place, so a message has to be set first.
        _message.Deserialize(message);
    }

    public string GetSerializationKey()
    {
        return _message.GetSerializationKey();
    }

    #endregion

    #region ILootDropChangeEvent

    public string LootHashPrefix()
    {
        // Joins version, time and hash with no separator. For example, version 3, time 1700 and
        // hash "ab" give "31700ab".
        return _message.ChangeEventMessage.version.ToString() + _message.ChangeEventMessage.time.ToString() + _message.hash;
    }

    public string EventName()
    {
        // Returns the runtime type name of the wrapped message.
        return _message.GetType().Name;
    }

    public Vector3 DropPosition()
    {
        // Every event uses the same fixed spawn point from the app constants.
        return GameContextModel<AppConstantsMessage, AppConstants>.Instance.TimedOrderSetCitizenSpawnPoint;
    }

    #endregion
}
}
