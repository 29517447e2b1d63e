// Stand-in for the JalneLio analytics service, the tracker the game's logger sends its events to:
// nothing is sent anywhere; each event is kept in memory with its category and its fields by
// name.
using System.Collections.Generic;
using System.Linq;

namespace Belsavel.Stubs
{
    public class TrackedEvent
    {
        public string Category;
        public Dictionary<string, string> Fields;
    }

    public static class JalneLioService
    {
        /// <summary>
        /// The events received, in the order they arrived.
        /// </summary>
        public static readonly List<TrackedEvent> TrackedEvents = new List<TrackedEvent>();

        /// <summary>
        /// Takes one event: the values of its row, in the order of the category's schema keys.
        /// </summary>
        public static void Track(string category, List<string> schemaKeys, List<string> values)
        {
            TrackedEvents.Add(new TrackedEvent
            {
                Category = category,
                Fields = schemaKeys.Zip(values, (key, value) => new KeyValuePair<string, string>(key, value)).ToDictionary(field => field.Key, field => field.Value)
            });
        }
    }
}
