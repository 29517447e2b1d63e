namespace Belsavel.Items
{
    /// <summary>
    /// An entity as the game's entity message holds it.
    /// </summary>
    public interface IEntityMessage
    {
    }
}
