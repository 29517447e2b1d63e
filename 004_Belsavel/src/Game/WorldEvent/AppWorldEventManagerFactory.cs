/*
 * Holds one shared IAppWorldEventManager, creating an AppWorldEventManager on first request.
 * SetAppWorldEventManager replaces it, and setting null makes the next request build a fresh one.
 */
using Belsavel.Core;
using Belsavel.WorldEvent;

namespace Belsavel.Game.WorldEvent
{
    public static class AppWorldEventManagerFactory
    {
        private static IAppWorldEventManager _appWorldEventManagerInstance;

        public static IAppWorldEventManager GetAppWorldEventManager()
        {
            if (_appWorldEventManagerInstance == null)
            {
                _appWorldEventManagerInstance = new AppWorldEventManager();
            }
            return _appWorldEventManagerInstance;
        }

        public static void SetAppWorldEventManager(IAppWorldEventManager manager)
        {
            _appWorldEventManagerInstance = manager;
        }
    }
}
