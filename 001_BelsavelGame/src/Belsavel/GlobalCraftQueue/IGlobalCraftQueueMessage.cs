namespace Belsavel.GlobalCraftQueue
{
    /// <summary>
    /// A craft queue as the game's queue message holds it.
    /// </summary>
    public interface IGlobalCraftQueueMessage
    {
        GlobalCraftQueueMessage BaseGlobalCraftQueue { get; }
    }
}
