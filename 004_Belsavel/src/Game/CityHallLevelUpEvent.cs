/*
 * An event with the identifier "CityHallLevelUp" and no data, which hands out one lazily created
 * shared instance.
 */
using Belsavel.Events;

namespace Belsavel.Game
{
    /// <summary>
    /// CityHallLevelUpEvent
    /// </summary>
    public class CityHallLevelUpEvent : IEvent
    {
        public CityHallLevelUpEvent()
        {

        }

        private static CityHallLevelUpEvent _sharedEvent;
        private static object _lock = new object ();
        /// <summary>
        /// Double-checked locking: the outer null check skips the lock once the instance exists,
        /// and the inner check stops a thread that was waiting on the lock from creating a second
        /// one.
        /// </summary>
        public static CityHallLevelUpEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new CityHallLevelUpEvent();
                    }
                }
            }

            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "CityHallLevelUp";
        }
    }
}
