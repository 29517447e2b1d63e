namespace Belsavel.Core
{
    /// <summary>
    /// Something that turns itself into bytes and back, and names the key a receiver reads it by.
    /// </summary>
    public interface ISerializableByteArray
    {
        byte[] Serialize();
        void Deserialize(byte[] message);
        string GetSerializationKey();
    }
}
