namespace Belsavel.Market
{
    /// <summary>
    /// A market category slot as the game's slot message holds it.
    /// </summary>
    public interface ICategorySlotMessage
    {
    }
}
