/*
 * Concrete board of ICellMessage cells that adds nothing to Board.
 */
using Belsavel.Core;
using Belsavel.CellBoard;

namespace Belsavel.CellBoard
{
    public class SharedBoard : Board<ICellMessage, SharedBoard>
    {
        public SharedBoard()
        {
        }
    }
}
