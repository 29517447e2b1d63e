namespace Belsavel.Core.ChangeEvents
{
    /// <summary>
    /// A change the client made, sent to the server with its header.
    /// </summary>
    public interface IChangeEvent : ISerializableByteArray
    {
        ChangeEventMessage ChangeEventMessage { get; }
    }
}
