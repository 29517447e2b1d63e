/*
 * Holds the timed order set message. Each data update wraps the new message in a fresh
 * OrdersetEntity, so an entity kept from before still wraps the old message.
 */
using Belsavel.Core;

namespace Belsavel.Game
{
public class AppTimedOrderset : GameContextModel<AppTimedOrderSetMessage, AppTimedOrderset>
{
    public AppTimedOrderSetMessage Orderset
    {
        get
        {
            return this.Data;
        }
    }

    public AppTimedOrdersetEntity OrdersetEntity { get; private set; }

    protected override void HandleDataUpdated(AppTimedOrderSetMessage message)
    {
        this.OrdersetEntity = new AppTimedOrdersetEntity(message);
    }
}

}
