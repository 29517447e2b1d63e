namespace Belsavel.DecorationNodes
{
    /// <summary>
    /// A decoration node as the game's node message holds it.
    /// </summary>
    public interface IDecorationNodeMessage
    {
    }
}
