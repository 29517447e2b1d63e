/*
 * Builds the API request for the next trading post. It sends the caller's digest and a
 * forced-refresh flag with a RequestMessage that always has ct "b" and vsdrf "patch2".
 */
using ProtoBuf;
using Belsavel.Core.API;

namespace Belsavel.Game.Trade
{
	[ProtoContract]
	public class GetTradingPostMessage : Belsavel.Core.Protobuf.ProtobufMessage, Belsavel.Core.API.IAPIRequest
	{
		[ProtoMember(1, Name="requestMessage", IsRequired = true)]
		public RequestMessage RequestMessage
		{
			get;
			set;
		}
		
		[ProtoMember(2)]
		public string tradingPostDigest;
		
		[ProtoMember(3)]
		public bool forcedRefresh;
		
		public GetTradingPostMessage(string digest, bool forcedRefresh)
		{
			RequestMessage = new RequestMessage("getCityNextTradingPost");
			RequestMessage.ct = "b";
			RequestMessage.vsdrf = "patch2";
			tradingPostDigest = digest;
			this.forcedRefresh = forcedRefresh;
		}
	}
}
