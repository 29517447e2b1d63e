/*
 * An event with the identifier "PurchaseItem" that carries an item id for item matching, and hands
 * out one lazily created shared instance.
 */
using Belsavel.Core;
using Belsavel.Events;

namespace Belsavel.Game
{
    /// <summary>
    /// PurchaseItemEvent
    /// </summary>
    internal class PurchaseItemEvent : IItemMatchable, IMatchable, IEvent
    {
        public PurchaseItemEvent()
        {
        }

        public PurchaseItemEvent(int itemId)
        {
            ItemId = itemId;
        }

        /// <summary>
        /// This has a public setter, so callers can reuse the shared instance by writing a new id
        /// into it.
        /// </summary>
        public int ItemId { get; set; }

        private static PurchaseItemEvent _sharedEvent;
        private static object _lock = new object ();
        /// <summary>
        /// The shared instance starts with ItemId 0, and the id is shared by every caller that uses
        /// it.
        /// </summary>
        public static PurchaseItemEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new PurchaseItemEvent();
                    }
                }
            }

            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "PurchaseItem";
        }
    }
}
