/*
 * An event with the identifier "CollectRevenue" and no data, which hands out one shared instance
 * created under double-checked locking.
 */
using Belsavel.Events;

namespace Belsavel.Game
{
    public class CollectRevenueEvent : IEvent
    {
        public CollectRevenueEvent()
        {

        }

        private static CollectRevenueEvent _sharedEvent;
        private static object _lock = new object ();
        public static CollectRevenueEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new CollectRevenueEvent();
                    }
                }
            }

            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "CollectRevenue";
        }
    }
}
