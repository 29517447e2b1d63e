/*
 * An event with the identifier "HaveMasteryStar" and no data, which hands out one shared instance.
 */
using Belsavel.Events;

namespace Belsavel.Game
{
    /// <summary>
    /// HaveMasteryStarEvent
    /// </summary>
    public class HaveMasteryStarEvent : IEvent
    {
        public HaveMasteryStarEvent()
        {

        }

        private static HaveMasteryStarEvent _sharedEvent;
        private static object _lock = new object ();
        /// <summary>
        /// Double-checked locking creates at most one instance, and only the first call takes the
        /// lock.
        /// </summary>
        public static HaveMasteryStarEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new HaveMasteryStarEvent();
                    }
                }
            }

            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "HaveMasteryStar";
        }
    }
}
