using System.IO;
using ProtoBuf.Meta;

namespace Belsavel.Core.Protobuf
{
    /// <summary>
    /// Base of every message. It carries no [ProtoContract] of its own, so it takes no key in the
    /// type model; each message reads and writes itself through the model the game hands over at
    /// start (S8ProtobufTypeModel).
    /// </summary>
    public abstract class ProtobufMessage : ISerializableByteArray
    {
        public static TypeModel Model { get; set; }

        protected ProtobufMessage()
        {
        }

        public byte[] Serialize()
        {
            using (var stream = new MemoryStream())
            {
                Model.Serialize(stream, this);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Merges the bytes into this message: fields present overwrite, lists append.
        /// </summary>
        public void Deserialize(byte[] message)
        {
            using (var stream = new MemoryStream(message))
            {
                Model.Deserialize(stream, this, GetType());
            }
        }

        /// <summary>
        /// The key a receiver finds the message's type by, its class name.
        /// </summary>
        public string GetSerializationKey()
        {
            return GetType().Name;
        }

        public void ApplyPatch(ProtobufMessage patchMessage)
        {
            Patch(patchMessage);
        }

        /// <summary>
        /// Merges the fields that the patch carries into this message.
        /// </summary>
        protected virtual void Patch(ProtobufMessage patchMessage)
        {
            Deserialize(patchMessage.Serialize());
        }
    }
}
