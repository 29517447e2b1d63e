/*
 * Exposes a timer's cooldown, timeout and start time as read-write properties over the component's
 * DataSource, plus a read-only started flag. Every read and write goes straight to DataSource with
 * no checks.
 */
using Belsavel.OrderEntityComponentSystem;

namespace Belsavel.Game
{
    public class AppTimerComponent : S8Component<AppTimerComponentMessage>
    {
        public AppTimerComponent()
            : base()
        {
        }

        public long Cooldown
        {
            get { return DataSource.cooldown; }
            set { DataSource.cooldown = value; }
        }

        public long Timeout
        {
            get { return DataSource.timeout; }
            set { DataSource.timeout = value; }
        }

        public long StartTime
        {
            get { return DataSource.startTime; }
            set { DataSource.startTime = value; }
        }
        
        public bool Started
        {
            get { return DataSource.started; }
        }        
    }
}
