/*
 * Builds and registers two item requirement trackers, one fed by active business orders and one by
 * unfulfilled timed orders, each under its own registry key. The static constructor does the
 * registration, so it happens before any of the class's static methods runs. Lookups by key fall
 * back to a tracker that reports nothing required when the key is not registered.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.OrderEntityComponentSystem;

namespace Belsavel.Game
{
    public static class RequiredItemsTrackerManager
    {
        public const string TimedOrderKey = "TimedOrderSystem";
        public const string BusinessOrderKey = "Businesses";
        static RequiredItemsTrackerManager()
        {
            RegisterOrder();
            RegisterTimedOrder();
        }

        private static void RegisterOrder()
        {
            var tracker = new RequiredItemsTracker(
                () => {
                    var requirements = new Dictionary<int, int>();

                    // Requirements are summed across orders: two active orders needing 2 and 5 of
                    // the same item give that item a count of 7.
                    var orders = S8SystemManager<AppOrderManager>.Instance.GetOrderActionDelegatesEnumerator();
                    while (orders.MoveNext())
                    {
                        string orderHash = orders.Current.Value.ActiveOrderHash;
                        AppOrder order = S8SystemManager<AppOrderManager>.Instance.GetActiveOrder(orderHash);

                        // A delegate whose active order hash resolves to no order contributes
                        // nothing.
                        if (null == order)
                        {
                            continue;
                        }

                        var itemRequirements = order.BaseOrder.ItemRequirements;
                        for (int i = 0; i < itemRequirements.Length; ++i)
                        {
                            int itemId = itemRequirements[i].itemId;
                            int count = itemRequirements[i].quantity;

                            requirements[itemId] = (!requirements.ContainsKey(itemId)) ? count : (requirements[itemId] + count);
                        }
                    }

                    return requirements;
                },
                (listener) => {
                    // Assigning or completing an order clears the tracker's caches, so the next
                    // query rebuilds requirements from the current orders.
                    AppOrderManager.OnOrderAssigned += listener;
                    AppOrderManager.OnOrderCompleted += listener;
                },
                (listener) => {
                    AppOrderManager.OnOrderAssigned -= listener;
                    AppOrderManager.OnOrderCompleted -= listener;
                }
            );

            // Registered under BusinessOrderKey; callers must use that key to reach this tracker.
            Registry<IRequiredItemsTracker>.Instance.Register(RequiredItemsTrackerManager.BusinessOrderKey, tracker);
        }

        private static void RegisterTimedOrder()
        {
            var tracker = new RequiredItemsTracker(
                () =>
                {
                    var requirements = new Dictionary<int, int>();

                    // While badges should not show, the tracker sees no requirements, so every
                    // item reports as not required.
                    if (!AppTimedOrderSetManager.Instance.ShouldShowBadges())
                    {
                        return requirements;
                    }

                    List<IAppTimedOrder> orders = AppTimedOrderSetManager.Instance.GetUnfulfilledOrders();

                    for (int i = 0; i < orders.Count; ++i)
                    {
                        IAppTimedOrder order = orders[i];
                        var itemRequirements = order.GetRequirements();

                        for (int j = 0; j < itemRequirements.Count; ++j)
                        {
                            var itemRequirement = itemRequirements[j];
                            int itemId = itemRequirement.ItemId;
                            int count = itemRequirement.GetRequiredCount();

                            // Same accumulation as for business orders, using each requirement's
                            // required count.
                            requirements[itemId] = (!requirements.ContainsKey(itemId)) ? count : (requirements[itemId] + count);
                        }
                    }

                    return requirements;
                },
                (listener) => {
                    // Starting an order set or fulfilling an order clears the timed-order
                    // tracker's caches.
                    AppTimedOrderSetManager.OnOrderSetStarted += listener;
                    AppTimedOrderSetManager.OnOrderFulfilled += listener;
                },
                (listener) => {
                    AppTimedOrderSetManager.OnOrderSetStarted -= listener;
                    AppTimedOrderSetManager.OnOrderFulfilled -= listener;
                });

            Registry<IRequiredItemsTracker>.Instance.Register(RequiredItemsTrackerManager.TimedOrderKey, tracker);
        }

        private static IRequiredItemsTracker GetRequirementTracker(string key)
        {
            if (!Registry<IRequiredItemsTracker>.Instance.HasObject(key))
            {
                // A new null tracker is returned per call for an unknown key, so the public
                // queries return false instead of failing.
                return new NullRequiredItemsTracker();
            }

            return Registry<IRequiredItemsTracker>.Instance.NamedObject(key);
        }

        public static bool IsRequiredForKey(int itemId, string key)
        {
            return GetRequirementTracker(key).IsRequired(itemId);
        }

        public static bool HasRemainingRequirementForKey(int itemId, string key)
        {
            // True only while the item's required count exceeds what storage and queued crafts
            // already cover.
            return GetRequirementTracker(key).HasRemainingRequirements(itemId);
        }
    }
}
