using Belsavel.Core;
using UnityEngine;

namespace Belsavel.CellBoard
{
  /// <summary>
  /// Turns a cell's stored (model) position into grid coordinates, using world z as grid y.
  /// </summary>
  public class CellModelGridObject : IGridObject
  {
    private Cell _cell;

    public CellModelGridObject(Cell cell)
    {
      _cell = cell;
    }

    // IGridObject accessors
    public IntVector2 GridPosition
    {
      get { 
        int x, y;
        var pos = _cell.Position;
        // Rounds to the nearest cell, so 2.6 maps to 3.
        x = Mathf.RoundToInt(pos.x);
        y = Mathf.RoundToInt(_cell.Position.z);
        
        return IntVector2.Of(x, y);
      }
    }
    public IntVector2 Size
    {
      get { return _cell.Size; }
    }
    public int GridRotation
    {
      get { return _cell.GridRotation; }
    }
  }
  
}
