namespace Belsavel.CellBoard
{
    /// <summary>
    /// An expansion of the board as the game's expansion message holds it.
    /// </summary>
    public interface IExpansionMessage
    {
        ExpansionMessage BaseExpansion { get; }
    }
}
