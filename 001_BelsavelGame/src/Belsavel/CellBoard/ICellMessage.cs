namespace Belsavel.CellBoard
{
    /// <summary>
    /// A cell of the board as the game's cell message holds it, over the shared cell message.
    /// </summary>
    public interface ICellMessage
    {
        CellMessage BaseCell { get; }
    }
}
