using Belsavel.Core.ChangeEvents;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// A change event on one cell of the board.
    /// </summary>
    public interface ICellChangeEvent : IChangeEvent
    {
        CellChangeEventMessage CellChangeEventMessage { get; }
    }
}
