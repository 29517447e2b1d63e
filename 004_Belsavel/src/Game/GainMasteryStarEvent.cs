/*
 * An event with the identifier "GainMasteryStar" that carries a delta, and hands out one lazily
 * created shared instance.
 */
using Belsavel.Events;

namespace Belsavel.Game
{
    /// <summary>
    /// GainMasteryStarEvent
    /// </summary>
    public class GainMasteryStarEvent : IEvent
    {
        public GainMasteryStarEvent()
        {
        }

        public GainMasteryStarEvent(int delta)
        {
            // Delta records the change passed in; nothing here checks its sign.
            Delta = delta;
        }

        public int Delta { get; set; }

        private static GainMasteryStarEvent _sharedEvent;
        private static object _lock = new object ();
        /// <summary>
        /// The shared instance starts with Delta 0, and its public setter makes any change visible
        /// to every caller of this method.
        /// </summary>
        public static GainMasteryStarEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new GainMasteryStarEvent();
                    }
                }
            }

            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "GainMasteryStar";
        }
    }
}
