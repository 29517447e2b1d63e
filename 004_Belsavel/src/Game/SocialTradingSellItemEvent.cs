/*
 * An event with the identifier "SocialTradingSellItem" that carries an item id and a quantity for
 * matching, and hands out one lazily created shared instance.
 */
using Belsavel.Core;
using Belsavel.Events;

namespace Belsavel.Game
{
    /// <summary>
    /// SocialTradingSellItemEvent
    /// </summary>
    public class SocialTradingSellItemEvent : IItemMatchable, IMatchable, IEvent
    {
        public SocialTradingSellItemEvent()
        {
        }

        /// <summary>
        /// Both the item id and the quantity must be supplied, since no constructor fills in a
        /// default quantity.
        /// </summary>
        public SocialTradingSellItemEvent(int itemId, int quantity)
        {
            ItemId = itemId;
            Quantity = quantity;
        }

        public int ItemId { get; set; }

        #region IItemMatchable Members
        public int Quantity { get; set; }
        #endregion

        private static SocialTradingSellItemEvent _sharedEvent;
        private static object _lock = new object ();
        /// <summary>
        /// The shared instance starts with ItemId and Quantity at 0. Both have public setters, so
        /// values written by one caller are seen by every other caller of this method.
        /// </summary>
        public static SocialTradingSellItemEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new SocialTradingSellItemEvent();
                    }
                }
            }

            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "SocialTradingSellItem";
        }
    }
}
