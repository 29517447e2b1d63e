/*
 * Wraps a timed order set message as an entity carrying a reward component and a timer component,
 * both added in LoadComponents. The two explicit IContainer implementations hand out the reward
 * and timer sub-messages of the wrapped message. The public properties forward reads, and for the
 * timer values also writes, to whichever component holds the value.
 */
using Belsavel.EntityComponentSystem;
using Belsavel.OrderEntityComponentSystem;

namespace Belsavel.Game
{
public class AppTimedOrdersetEntity
    : S8Entity<AppTimedOrderSetMessage>,
    IContainer<RewardComponentMessage>,
    IContainer<AppTimerComponentMessage>
{
    public AppTimedOrdersetEntity(AppTimedOrderSetMessage dataSource) : base (dataSource) {}

    // ====================================================================================
    // OrderEntityComponentSystem.IContainer<RewardComponentMessage> implementation

    RewardComponentMessage IContainer<RewardComponentMessage>.GetContainedObject()
    {
        return _dataSource.rewardComponentMessage;
    }

    // ====================================================================================
    // OrderEntityComponentSystem.IContainer<AppTimerComponentMessage> implementation

    AppTimerComponentMessage IContainer<AppTimerComponentMessage>.GetContainedObject()
    {
        return _dataSource.AppTimerComponentMessage;
    }

    #region Components

    public string LootEntryKey
    {
        get { return this.GetComponent<RewardComponent>().LootEntryKey; }
    }

    public long Cooldown
    {
        // Each access looks up the component again with GetComponent. The values live in the timer
        // component, not on the entity.
        get { return this.GetComponent<AppTimerComponent>().Cooldown; }
        set { this.GetComponent<AppTimerComponent>().Cooldown = value; }
    }

    public long Timeout
    {
        get { return this.GetComponent<AppTimerComponent>().Timeout; }
        set { this.GetComponent<AppTimerComponent>().Timeout = value; }
    }

    public long StartTime
    {
        get { return this.GetComponent<AppTimerComponent>().StartTime; }
        set { this.GetComponent<AppTimerComponent>().StartTime = value; }
    }

    public bool Started
    {
        // Read-only here; nothing in this entity sets the started flag.
        get { return this.GetComponent<AppTimerComponent>().Started; }
    }

    #endregion // Components

    #region S8Entity<AppTimedOrderSetMessage> overrides

    protected override void LoadComponents()
    {
        // The properties above depend on these components being added here. A property whose
        // component is not added has nothing to forward to.
        AddComponent(new RewardComponent());
        AddComponent(new AppTimerComponent());
    }

    #endregion // S8Entity<AppTimedOrderSetMessage> overrides
}

}
