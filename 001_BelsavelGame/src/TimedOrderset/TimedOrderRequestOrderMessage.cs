/*
 * API request for the timed order list. The constructor builds a RequestMessage named
 * getTimedOrderList, sets its vsdrf and ct fields to fixed strings, and stores the force-refresh
 * flag and refresh start time as fields 2 and 3 beside the required request header.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;
using Belsavel.Core.API;
using Belsavel.Core;

namespace Belsavel.Game.TimedOrderset
{
    [ProtoContract]
    public class TimedOrderRequestOrderMessage : ProtobufMessage, IAPIRequest
    {
        public TimedOrderRequestOrderMessage(bool forceRefresh, long refreshStartTime)
        {
            RequestMessage = new RequestMessage("getTimedOrderList");
            RequestMessage.vsdrf = "patch2";
            RequestMessage.ct = "b";
            this.forceRefresh = forceRefresh;
            this.refreshStartTime = refreshStartTime;
        }

        [ProtoMember(1, Name = "requestMessage", IsRequired = true)]
        public RequestMessage RequestMessage { get; set; }
        [ProtoMember(2)]
        public bool forceRefresh;
        [ProtoMember(3)]
        public long refreshStartTime;
    }
}
