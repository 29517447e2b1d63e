/*
 * An event with the identifier "SocialTradingBuyItem" that carries an item id and a quantity for
 * matching, and hands out one lazily created shared instance.
 */
using Belsavel.Core;
using Belsavel.Events;

namespace Belsavel.Game
{
    /// <summary>
    /// SocialTradingBuyItemEvent
    /// </summary>
    public class SocialTradingBuyItemEvent : IItemMatchable, IMatchable, IEvent
    {
        public SocialTradingBuyItemEvent()
        {
        }

        /// <summary>
        /// Unlike CollectIngredientEvent, there is no constructor that defaults the quantity, so
        /// both values must be given.
        /// </summary>
        public SocialTradingBuyItemEvent(int itemId, int quantity)
        {
            ItemId = itemId;
            Quantity = quantity;
        }

        public int ItemId { get; set; }

        #region IItemMatchable Members
        public int Quantity { get; set; }
        #endregion

        private static SocialTradingBuyItemEvent _sharedEvent;
        private static object _lock = new object ();
        /// <summary>
        /// The shared instance starts with ItemId and Quantity at 0. Both have public setters, so
        /// values written by one caller are seen by every other caller of this method.
        /// </summary>
        public static SocialTradingBuyItemEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new SocialTradingBuyItemEvent();
                    }
                }
            }

            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "SocialTradingBuyItem";
        }
    }
}
