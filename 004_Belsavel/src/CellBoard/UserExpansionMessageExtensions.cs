/*
 * Helpers for an expansion's maturity timer: an expansion is mature when matureTime is not after
 * TimeUtils.Now, and complete when it is also in the DONE state. Fertilize zeroes matureTime,
 * after which CanFertilize returns false.
 */
using Belsavel.Core;
using Belsavel.CellBoard;

namespace Belsavel.CellBoard
{
    public static class UserExpansionMessageExtensions
    {
        public static bool CanFertilize(this UserExpansionMessage message)
        {
            return message.matureTime > 0 && !IsComplete(message);
        }

        public static bool IsMature(this UserExpansionMessage message)
        {
            return message.matureTime <= TimeUtils.Now;
        }

        public static bool IsComplete(this UserExpansionMessage message)
        {
            return IsMature(message) && message.ExpansionState == UserExpansionMessage.UserExpansionState.DONE;
        }

        public static void Fertilize(this UserExpansionMessage message)
        {
            message.matureTime = 0;
        }
    }
}
