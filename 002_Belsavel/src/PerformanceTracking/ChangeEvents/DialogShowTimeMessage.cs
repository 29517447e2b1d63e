using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.PerformanceTracking.ChangeEvents
{
    /// <summary>
    /// This message represents the showTime of a specific dialog.
    /// </summary>
    [ProtoContract]
    public class DialogShowTimeMessage : ProtobufMessage
    {
        /// <summary>
        /// Parameterless constructor lets protobuf-net create the instance before it fills the
        /// members.
        /// </summary>
        public DialogShowTimeMessage() {}

        /// <summary>
        /// Copies the values as given. Nothing checks that avgTime is at most maxTime or that
        /// shownCount is positive.
        /// </summary>
        public DialogShowTimeMessage(string name, int shownCount, long avgTime, long maxTime)
        {
            this.name = name;
            this.shownCount = shownCount;
            this.avgTime = avgTime;
            this.maxTime = maxTime;
        }

        /// <summary>
        /// This name represents the name of the launched dialog.
        /// </summary>
        [ProtoMember(1)]
        public string name;

        /// <summary>
        /// The number of times this dialog is launched
        /// </summary>
        [ProtoMember(2)]
        public int shownCount;

        /// <summary>
        /// The average time the dialog is shown.
        /// </summary>
        [ProtoMember(3)]
        public long avgTime;

        /// <summary>
        /// The maximum time the dialog is shown.
        /// </summary>
        [ProtoMember(4)]
        public long maxTime;
    }
}
