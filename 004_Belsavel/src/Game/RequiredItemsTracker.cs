/*
 * Answers how many of an item a set of requirements needs, counting both direct demand and demand
 * through crafts that use the item as a part. A supplied getter produces item-to-count
 * requirements, which stay cached until a registered reset event clears them together with the
 * per-item nested breakdowns. Counts already met come from board storage plus crafts queued in the
 * global craft queue. Cleanup passes the same reset handler to the cleaner so it can be
 * unsubscribed.
 */
using System;
using System.Collections.Generic;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Crafting;
using Belsavel.GlobalCraftQueue;
using UnityEngine;

namespace Belsavel.Game
{
    public class RequiredItemsTracker : IRequiredItemsTracker
    {
        /// <summary>
        /// One way the queried item is needed: the requirement entry's item, its required count,
        /// and how many of the queried item go into one of it (1 when the entry is the item
        /// itself).
        /// </summary>
        private struct NestedItemCounts
        {
            public int RequiredItemId;
            public int RequiredCount;
            public int RequiredToCraftCount;
        }

        private Dictionary<int, int> _requirementsCache;
        private Func<Dictionary<int, int>> _requirementsGetter;
        private Dictionary<int, List<NestedItemCounts>> _nestedRequirementsCache =
            new Dictionary<int, List<NestedItemCounts>>();
        private Action<Action> _cleaner;

        public RequiredItemsTracker(Func<Dictionary<int, int>> requirementsGetter, Action<Action> registrar,
            Action<Action> cleaner)
        {
            _requirementsGetter = requirementsGetter;
            // The reset handler is registered at construction; the registrar decides which events
            // clear the caches.
            registrar(HandleResetCache);
            _cleaner = cleaner;
        }

        public void Cleanup()
        {
            // Removal works because a delegate for the same method on the same instance compares
            // equal to the registered one.
            _cleaner(HandleResetCache);
        }

        private void HandleResetCache()
        {
            _requirementsCache = null;
            _nestedRequirementsCache.Clear();
        }

        public bool IsRequired(int itemId)
        {
            return GetRequiredCount(itemId) > 0;
        }

        public bool HasRemainingRequirements(int itemId)
        {
            return GetRemainingRequiredCount(itemId) > 0;
        }

        public int GetRequiredCount(int itemId)
        {
            if (!_nestedRequirementsCache.ContainsKey(itemId))
            {
                _nestedRequirementsCache[itemId] = CalculateNestedRequirementsForItemId(itemId);
            }

            int required = 0;
            var nested = _nestedRequirementsCache[itemId];

            for (int i = 0; i < nested.Count; ++i)
            {
                var info = nested[i];
                // Example: requirements {5: 2, 7: 3} and one craft making item 7 from four of item
                // 5 give entries (5, 2, 1) and (7, 3, 4), so item 5 needs 2 + 12 = 14.
                required += info.RequiredCount*info.RequiredToCraftCount;
            }

            return required;
        }

        public int GetRemainingRequiredCount(int itemId)
        {
            // Clamped at zero, so holding more than needed reports 0 remaining.
            return Mathf.Max(GetRequiredCount(itemId) - GetFulfilledCount(itemId), 0);
        }

        private int GetFulfilledCount(int itemId)
        {
            if (!_nestedRequirementsCache.ContainsKey(itemId))
            {
                _nestedRequirementsCache[itemId] = CalculateNestedRequirementsForItemId(itemId);
            }

            int storageCount = BoardStorageManager.Instance.GetNumberInStorage(itemId);
            int currentlyCrafting =
                GlobalCraftQueueManagerFactory.GetGlobalCraftQueueManager().CraftsQueuedWithProductItemId(itemId);
            int totalFound = storageCount + currentlyCrafting;

            var nested = _nestedRequirementsCache[itemId];

            for (int i = 0; i < nested.Count; ++i)
            {
                var info = nested[i];

                if (info.RequiredItemId == itemId)
                {
                    // The direct entry is already covered by storageCount and currentlyCrafting
                    // above.
                    continue;
                }

                int nestedItemStorageCount = BoardStorageManager.Instance.GetNumberInStorage(info.RequiredItemId);
                int nestedItemCurrentlyCrafting =
                    GlobalCraftQueueManagerFactory.GetGlobalCraftQueueManager().
                        CraftsQueuedWithProductItemId(info.RequiredItemId);

                // Each nested entry is capped at its required count, so surplus products are not
                // over-credited; continuing the example, five of item 7 in storage credits min(5,
                // 3) × 4 = 12 of item 5.
                totalFound += Mathf.Min(nestedItemStorageCount + nestedItemCurrentlyCrafting, info.RequiredCount) *
                              info.RequiredToCraftCount;
            }

            return totalFound;
        }

        private Dictionary<int, int> Requirements
        {
            // Fetched lazily on first use after construction or after a reset.
            get { return _requirementsCache ?? (_requirementsCache = _requirementsGetter()); }
        }

        private List<NestedItemCounts> CalculateNestedRequirementsForItemId(int itemId)
        {
            var nestedInfo = new List<NestedItemCounts>();
            var eligibleNestedCrafts = GameContextModel<CraftDictionaryMessage, CraftList>.Instance.GetCraftsRequiringPart(itemId);

            foreach (var requirementPair in Requirements)
            {
                int requiredItemId = requirementPair.Key;
                int requiredCount = requirementPair.Value;

                if (itemId == requiredItemId)
                {
                    nestedInfo.Add(new NestedItemCounts()
                    {
                        RequiredItemId = requiredItemId,
                        RequiredCount = requiredCount,
                        RequiredToCraftCount = 1
                    });
                }
                else
                {
                    // One entry is added for each eligible craft whose product is the required
                    // item.
                    for (int i = 0; i < eligibleNestedCrafts.Count; ++i)
                    {
                        var craftMessage = eligibleNestedCrafts[i];

                        if (requiredItemId == craftMessage.BaseCraft.product.itemId)
                        {
                            nestedInfo.Add(new NestedItemCounts()
                            {
                                RequiredItemId = requiredItemId,
                                RequiredCount = requiredCount,
                                RequiredToCraftCount = CalculateRequiredCountForCraft(craftMessage, itemId)
                            });
                        }
                    }
                }
            }

            return nestedInfo;
        }

        private int CalculateRequiredCountForCraft(ICraftMessage craftMessage, int itemId)
        {
            int numberRequired = 0;

            for (int i = 0; i < craftMessage.BaseCraft.parts.Count; ++i)
            {
                CraftPartMessage partMessage = craftMessage.BaseCraft.parts[i];
                if (partMessage.itemId == itemId)
                {
                    // Quantities of every part matching the item are summed; for example, two part
                    // lines of 2 and 1 give 3.
                    numberRequired += partMessage.quantity;
                }
            }

            return numberRequired;
        }
    }
}
