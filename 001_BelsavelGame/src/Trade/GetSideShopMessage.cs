/*
 * Builds the API request for the next side shop of a profile. It sends the caller's side shop
 * digest and profile id with a RequestMessage that always has ct "b", unlike the order-manager
 * requests, which set it only when blocking.
 */
using ProtoBuf;
using Belsavel.Core.API;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.Trade
{
	[ProtoContract]
	public class GetSideShopMessage : Belsavel.Core.Protobuf.ProtobufMessage, Belsavel.Core.API.IAPIRequest
	{
		[ProtoMember(1, Name="requestMessage", IsRequired = true)]
		public RequestMessage RequestMessage
		{
			get;
			set;
		}
		
		[ProtoMember(2)]
		public string sideShopDigest;
		
		[ProtoMember(3)]
		public string profileId;
		
		public GetSideShopMessage(string digest, string profileId)
		{
			RequestMessage = new RequestMessage("getCityNextSideShop");
			RequestMessage.ct = "b";
			RequestMessage.vsdrf = "patch2";
			this.sideShopDigest = digest;
			this.profileId = profileId;
		}
	}
}
