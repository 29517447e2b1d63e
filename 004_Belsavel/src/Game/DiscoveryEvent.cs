/*
 * An event with the identifier "LearnedDiscovery" that carries a discovery id, which it also
 * exposes as ItemId for item matching; it hands out one lazily created shared instance.
 */
using Belsavel.Core;
using Belsavel.Events;

namespace Belsavel.Game
{
    internal class DiscoveryEvent : IItemMatchable, IMatchable, IEvent
    {
        public DiscoveryEvent()
        {
        }

        public DiscoveryEvent(int discoveryId)
        {
            DiscoveryId = discoveryId;
        }

        public int DiscoveryId { get; set; }

        #region IItemMatchable Members
        /// <summary>
        /// This read-only alias always returns DiscoveryId, so setting DiscoveryId changes ItemId
        /// as well.
        /// </summary>
        public int ItemId { get{ return DiscoveryId; } }
        #endregion

        private static DiscoveryEvent _sharedEvent;
        private static object _lock = new object ();
        /// <summary>
        /// The shared instance starts with DiscoveryId 0, and its setter lets any caller change it
        /// for every other caller.
        /// </summary>
        public static DiscoveryEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new DiscoveryEvent();
                    }
                }
            }

            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "LearnedDiscovery";
        }
    }
}
