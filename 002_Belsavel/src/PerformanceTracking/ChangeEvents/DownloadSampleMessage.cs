using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.PerformanceTracking.ChangeEvents
{
    /// <summary>
    /// This message is sent to the server by the client to tell the server something has been downloaded.
    /// </summary>
    [ProtoContract]
    public class DownloadSampleMessage : ProtobufMessage
    {
        /// <summary>
        /// This number represents the amount of bytes downloaded by the client
        /// </summary>
        [ProtoMember(1)]
        public int bytesDownloaded;

        /// <summary>
        /// This list contains names of all files downloaded
        /// </summary>
        [ProtoMember(2)]
        public List<string> filesDownloaded;

        /// <summary>
        /// This list contains names of all failed downloads
        /// </summary>
        [ProtoMember(3)]
        public List<string> failedDownloads;
    }
}
