// Stand-in for the game's server, which is not rebuilt: it answers the requests the game's client
// code sends, in process. Login answers with the game context read from the data folder; a request
// for a model answers with that model as the data folder holds it; change events are read back by
// their key, kept, and answered as accepted.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Belsavel.Core.API;
using Belsavel.Core.GameContext;
using Belsavel.Core.Protobuf;

namespace Belsavel.Stubs
{
    public static class GameServer
    {
        /// <summary>
        /// The folder holding the game data: gamecontext.json and one file per model under models/.
        /// </summary>
        public static string DataFolder = Path.Combine(AppContext.BaseDirectory, "data");

        /// <summary>
        /// The change events received, read back by their key, in the order they arrived.
        /// </summary>
        public static readonly List<ProtobufMessage> ReceivedChangeEvents = new List<ProtobufMessage>();

        /// <summary>
        /// The models each request method asks for, answered from models/ as at the login.
        /// </summary>
        private static readonly Dictionary<string, string[]> ModelsByMethod = new Dictionary<string, string[]>
        {
            { "getTimedOrderList", new[] { "TimedOrderSet" } },
            { "getOrderManagerRefilledBufferedOrders", new[] { "Orders" } }
        };

        private static string _sessionToken;
        private static int _sessions;

        /// <summary>
        /// Answers one request: the bytes of a request message, whose first field is the request
        /// header, give the bytes of a ResponseMessage.
        /// </summary>
        public static byte[] HandleRequest(byte[] requestBytes)
        {
            RequestMessage header = Read<ApplyChangesMessage>(requestBytes).RequestMessage;
            var response = new ResponseMessage();
            if (header.method == "login")
            {
                _sessionToken = "session-" + ++_sessions;
                response.callResult.SessionToken = _sessionToken;
                Login(response);
            }
            else if (header.st != _sessionToken)
            {
                response.callResult.error = new ErrorMessage("Not logged in", 401, ErrorMessage.ErrorType.CallResultError);
                return Write(response);
            }
            else if (ModelsByMethod.ContainsKey(header.method))
            {
                response.modelKeys = ModelsByMethod[header.method];
                response.modelValues = response.modelKeys.Select(key => Write(DataReader.Read<ProtobufMessage>(Path.Combine(DataFolder, "models", key + ".json")))).ToArray();
            }
            foreach (SelfDescribingProtobufMessage wrapped in header.changeEvents ?? new SelfDescribingProtobufMessage[0])
            {
                ProtobufMessage changeEvent = (ProtobufMessage)S8ProtobufTypeModel.Instance.Deserialize(
                    new MemoryStream(wrapped.messageData), null, DataReader.MessageType(wrapped.messageType));
                ReceivedChangeEvents.Add(changeEvent);
                Console.WriteLine("GameServer: accepted " + wrapped.messageType);
            }
            response.callResult.success = true;
            return Write(response);
        }

        private static void Login(ResponseMessage response)
        {
            response.gameContext = Write(DataReader.Read<GameContextMessage>(Path.Combine(DataFolder, "gamecontext.json")));
            var keys = new List<string>();
            var values = new List<byte[]>();
            foreach (string file in Directory.GetFiles(Path.Combine(DataFolder, "models"), "*.json").OrderBy(f => f, StringComparer.Ordinal))
            {
                keys.Add(Path.GetFileNameWithoutExtension(file));
                values.Add(Write(DataReader.Read<ProtobufMessage>(file)));
            }
            response.modelKeys = keys.ToArray();
            response.modelValues = values.ToArray();
        }

        private static byte[] Write(object message)
        {
            var stream = new MemoryStream();
            S8ProtobufTypeModel.Instance.Serialize(stream, message);
            return stream.ToArray();
        }

        private static T Read<T>(byte[] bytes)
        {
            return (T)S8ProtobufTypeModel.Instance.Deserialize(new MemoryStream(bytes), null, typeof(T));
        }
    }
}
