/*
 * Typed view over an AppWorldEventMessage. Its getters read fields of Data directly, and the
 * BaseWorldEvent wrapper is built lazily and cached until the data changes.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.WorldEvent;

namespace Belsavel.Game.WorldEvent
{
    [System.Serializable]
    public class AppWorldEventModel : GameContextModel<AppWorldEventMessage>, IWorldEventModel
    {
        BaseWorldEvent _cachedBaseWorldEvent;

        public BaseWorldEvent BaseWorldEvent
        {
            get 
            {
                // Returns null while Data is null; otherwise the wrapper is created once per data
                // update.
                if (_cachedBaseWorldEvent == null && Data != null)
                {
                    _cachedBaseWorldEvent = new BaseWorldEvent(Data.baseWorldEvent);
                }
                return _cachedBaseWorldEvent;
            }
        }

        protected override void HandleDataUpdated(AppWorldEventMessage data)
        {
            // Dropping the cache makes the next BaseWorldEvent read rebuild from the new message.
            _cachedBaseWorldEvent = null;
        }

        public int ResourceBuyCount
        {
            get { return Data.resourceBuyCount; }
        }

        public int ResourceBuyFavorCost
        {
            get { return Data.resourceBuyFavorCost; }
        }

        public Dictionary<string, AppWorldEventBadgingInfoArrayMessage> BadgingMap
        {
            get
            {
                // Null when the message carries no badging map; AppWorldEventManager checks for
                // this before any badge lookup.
                return Data.badgingMapMessage == null ? null : Data.badgingMapMessage.data;
            }
        }

        public string BadgeImageName
        {
            get { return Data.badgeImageName; }
        }

        public string HUDBackgroundImageName
        {
            get { return Data.hudBackgroundImageName; }
        }
    }
}
