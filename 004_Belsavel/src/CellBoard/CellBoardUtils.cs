/*
 * Counts items by item id: on the board, in storage, or both combined. On-board counts come from
 * the shared board's cells, one per non-null cell that holds a positive item id and is neither
 * under construction nor being built. Off-board counts add up the count of each stored user item.
 * GetOnAndOffBoardItemCounts merges the two by adding the storage totals into the on-board
 * dictionary, which it then returns.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.CellBoard;

namespace Belsavel.CellBoard
{
    public class CellBoardUtils : ICellBoardUtils
    {
        public CellBoardUtils() { }

        public virtual Dictionary<int, int> GetOnAndOffBoardItemCounts()
        {
            Dictionary<int, int> onBoard = GetOnBoardItemCounts();
            Dictionary<int, int> offBoard = GetOffBoardItemCounts();

            List<int> itemIds = new List<int>(offBoard.Keys);
            for (int i = 0; i < itemIds.Count; i++) {
                int itemId = itemIds[i];
                int onBoardCount = 0;
                // TryGetValue leaves onBoardCount at 0 for an id that is only in storage, so 0 on
                // the board plus 3 stored gives 3.
                onBoard.TryGetValue(itemId, out onBoardCount);
                onBoard[itemId] = onBoardCount + offBoard[itemId];
            }
            return onBoard;
        }

        public virtual Dictionary<int, int> GetOnBoardItemCounts()
        {
            Dictionary<int, int> onBoard = new Dictionary<int, int>();
            for (int i = 0; i < GameContextModel<BoardMessage, SharedBoard>.Instance.Cells.Count; ++i) {
                ICellMessage curCell = GameContextModel<BoardMessage, SharedBoard>.Instance.Cells[i];
                if (curCell == null)
                    continue;

                if (curCell.BaseCell.IsUnderConstruction() || curCell.BaseCell.IsBeingBuilt())
                    continue;

                int itemId = curCell.BaseCell.itemId;                             
                // Only positive ids are counted; each counted cell adds 1 to its id's total.
                if (itemId > 0)
                {
                    if (!onBoard.ContainsKey(itemId))
                    {
                        onBoard[itemId] = 0;
                    }
                    ++onBoard[itemId];
                }
            }
            return onBoard;
        }

        public virtual Dictionary<int, int> GetOffBoardItemCounts()
        {
            Dictionary<int, int> offBoard = new Dictionary<int, int>();
            List<UserItemMessage> userItems = new List<UserItemMessage>(BoardStorageManager.Instance.UserItems.Values);

            for (int i = 0; i < userItems.Count; ++i)
            {
                UserItemMessage curItem = userItems[i];
                int itemId = curItem.itemId;

                if (!offBoard.ContainsKey(itemId))
                {
                    offBoard[itemId] = 0;
                }
                offBoard[itemId] += curItem.count;
            }

            return offBoard;
        }
    }
}
