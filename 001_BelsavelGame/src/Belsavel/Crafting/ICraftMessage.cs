namespace Belsavel.Crafting
{
    /// <summary>
    /// A craft recipe as the game's craft message holds it.
    /// </summary>
    public interface ICraftMessage
    {
        CraftMessage BaseCraft { get; }
    }
}
