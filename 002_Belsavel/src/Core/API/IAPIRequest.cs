namespace Belsavel.Core.API
{
    /// <summary>
    /// A call to the server, described by its request header.
    /// </summary>
    public interface IAPIRequest
    {
        RequestMessage RequestMessage { get; }
    }
}
