/*
 * Counts items per item id across the current board, then adds the counts held on other boards,
 * giving one map from item id to total count. On this board only finished cells count. The
 * other-board totals come from the item summaries model and are summed into the same map.
 */
using Belsavel.Core;
using Belsavel.Items;
using System.Collections.Generic;
using Belsavel.CellBoard;

namespace Belsavel.Game {
    public class AppCellBoardUtils : CellBoardUtils
    {
        public override Dictionary<int, int> GetOnBoardItemCounts()
        {
            Dictionary<int, int> result = new Dictionary<int, int>();

            for (int i = 0; i < GameContextModel<BoardMessage, AppBoard>.Instance.Cells.Count; i++)
            {
                AppCellMessage cell = GameContextModel<BoardMessage, AppBoard>.Instance.Cells[i] as AppCellMessage;
                
                // Skips cells that are not app cells, that are under construction or being built,
                // or that still need a tap.
                if (cell == null || 
                    cell.BaseCell.IsUnderConstruction() || 
                    cell.BaseCell.IsBeingBuilt() || 
                    cell.needsTap)
                {
                    continue;
                }
                
                int itemId = cell.BaseCell.itemId;
                // An id of zero or below means the cell holds no item, so it is not counted.
                if (itemId <= 0) {
                    continue;
                }
                
                if (!result.ContainsKey(itemId)) {
                    result[itemId] = 0;
                }
                result[itemId]++;
            }

            // need to include items that are not on this board
            var otherBoardsItemCounts = GameContextModel<ItemSummariesMessage, AppItemSummaries>.Instance.OtherBoardsItemCount;
            if (otherBoardsItemCounts != null) {
                // The keys are copied into a list and read by index.
                var otherBoardsItemCountsKeys = new List<int>(otherBoardsItemCounts.Keys);
                for (int i = 0; i < otherBoardsItemCountsKeys.Count; i++)
                {
                    var otherBoardsKey = otherBoardsItemCountsKeys[i];
                    var currCount = 0;
                    // TryGetValue leaves currCount at 0 when the id is absent, so an id found only
                    // on other boards gets just that count. For example, 2 here plus 3 elsewhere
                    // gives 5.
                    result.TryGetValue(otherBoardsKey, out currCount);
                    result[otherBoardsKey] = currCount + otherBoardsItemCounts[otherBoardsKey];
                }
            }

            return result;
        }
    }
}
