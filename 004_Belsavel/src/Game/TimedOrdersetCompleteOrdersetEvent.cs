/*
 * Data-free event that marks the completion of a whole timed order set. Its one shared instance is
 * created on first request, with a check both outside and inside the lock so concurrent first
 * calls still get a single object. It reports a fixed identifier string.
 */
using Belsavel.Core;
using Belsavel.Events;

namespace Belsavel.Game
{
internal class TimedOrdersetCompleteOrdersetEvent : IEvent
{
    #region Creation

    static TimedOrdersetCompleteOrdersetEvent _sharedEvent = null;

    private static object _lock = new object();

    public static TimedOrdersetCompleteOrdersetEvent GetSharedEvent()
    {
        if (_sharedEvent == null)
        {
            lock (_lock)
            {
                if (_sharedEvent == null)
                {
                    _sharedEvent = new TimedOrdersetCompleteOrdersetEvent();
                }
            }
        }
        return _sharedEvent;
    }

    #endregion // Creation

    #region IEvent overrides

    public string GetEventIdentifier()
    {
        return ("TimedOrdersetCompleteOrdersetEvent");
    }

    #endregion // IEvent overrides
}

}
