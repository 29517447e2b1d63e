// Stand-in for the rewarded video ad network (the ads SDK): no ad network can be reached here, so
// it never has a video to show, and a request to show one finishes at once, not watched.
using System;

namespace Belsavel.Stubs
{
    public static class RewardedVideoAdNetwork
    {
        public static bool IsVideoAvailable(string placement)
        {
            return false;
        }

        /// <summary>
        /// Tells onFinished whether the video was watched to its end: never, as there is none.
        /// </summary>
        public static void ShowVideo(string placement, Action<bool> onFinished)
        {
            onFinished(false);
        }
    }
}
