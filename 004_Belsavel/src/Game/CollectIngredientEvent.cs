/*
 * An event with the identifier "CollectedIngredient" that carries an item id and a quantity, and
 * hands out one lazily created shared instance.
 */
using Belsavel.Core;
using Belsavel.Events;

namespace Belsavel.Game
{
    /// <summary>
    /// CollectIngredientEvent
    /// </summary>
    internal class CollectIngredientEvent : IItemMatchable, IMatchable, IEvent
    {
        public CollectIngredientEvent()
        {
        }

        /// <summary>
        /// When only an id is given, the quantity defaults to 1.
        /// </summary>
        public CollectIngredientEvent(int ingredientId) : this(ingredientId, 1)
        {
        }

        public CollectIngredientEvent(int ingredientId, int quantity)
        {
            ItemId = ingredientId;
            Quantity = quantity;
        }

        public int ItemId { get; set; }

        #region IItemMatchable Members
        public int Quantity { get; set; }
        #endregion

        private static CollectIngredientEvent _sharedEvent;
        private static object _lock = new object ();
        /// <summary>
        /// The shared instance comes from the parameterless constructor, so ItemId and Quantity
        /// start at 0. Because both have public setters, a value written by one caller is seen by
        /// every other caller of this method.
        /// </summary>
        public static CollectIngredientEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new CollectIngredientEvent();
                    }
                }
            }

            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "CollectedIngredient";
        }
    }
}
