namespace Belsavel.Core.AppConstants
{
    /// <summary>
    /// The game's constants, over the constants shared by every game.
    /// </summary>
    public interface ISharedConstants
    {
        SharedConstantsMessage SharedConstants { get; }
    }
}
