using System;
using Belsavel.Core.Protobuf;
using Belsavel.Stubs;

namespace Belsavel.Core.API
{
	/// <summary>
	/// Sends a request to the game server with the session token and hands back its answer.
	/// </summary>
	public static class ServerConnection
	{
		public static string SessionToken { get; set; }

		public static void Send(IAPIRequest request, Action<ResponseMessage> onResponse)
		{
			request.RequestMessage.st = SessionToken;
			var response = new ResponseMessage();
			response.Deserialize(GameServer.HandleRequest(((ProtobufMessage)request).Serialize()));
			onResponse(response);
		}
	}
}
