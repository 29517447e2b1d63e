/*
 * Data-free event that marks the completion of a single timed order. GetSharedEvent creates one
 * instance lazily under a lock, checking before and after locking, so listeners and senders share
 * it. The identifier is a fixed string.
 */
using Belsavel.Core;
using Belsavel.Events;


namespace Belsavel.Game
{
internal class TimedOrdersetCompleteOrderEvent : IEvent
{
    #region Creation

    static TimedOrdersetCompleteOrderEvent _sharedEvent = null;

    private static object _lock = new object();

    public static TimedOrdersetCompleteOrderEvent GetSharedEvent()
    {
        if (_sharedEvent == null)
        {
            lock (_lock)
            {
                if (_sharedEvent == null)
                {
                    _sharedEvent = new TimedOrdersetCompleteOrderEvent();
                }
            }
        }
        return _sharedEvent;
    }

    #endregion // Creation

    #region IEvent overrides

    public string GetEventIdentifier()
    {
        return ("TimedOrdersetCompleteOrderEvent");
    }

    #endregion // IEvent overrides
}

}
