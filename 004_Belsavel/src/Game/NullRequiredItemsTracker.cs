/*
 * Stands in wherever no tracker is registered for a key: every query answers that nothing is
 * required, with zero required and remaining counts and false for both checks.
 */
using Belsavel.Core;
using Belsavel.Crafting;

namespace Belsavel.Game
{
    public class NullRequiredItemsTracker : IRequiredItemsTracker
    {
        public NullRequiredItemsTracker()
        {
        }

        public int GetRemainingRequiredCount(int itemId)
        {
            return 0;
        }

        public bool IsRequired(int itemId)
        {
            return false;
        }

        public int GetRequiredCount(int itemId)
        {
            return 0;
        }

        public bool HasRemainingRequirements(int itemId)
        {
            return false;
        }
    }
}
