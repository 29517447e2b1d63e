/*
 * Forwards Unity's OnBecameVisible and OnBecameInvisible renderer callbacks as events, which start
 * with empty delegates so they can be raised with no subscribers.
 */
using UnityEngine;

namespace Belsavel.CellBoard
{	
	public class CellItemVisibilityChecker : MonoBehaviour 
	{
    public delegate void ItemBecameInvisibleDelegate();
    public event ItemBecameInvisibleDelegate ItemBecameInvisible = delegate { };

    public delegate void ItemBecameVisibleDelegate();
    public event ItemBecameVisibleDelegate ItemBecameVisible = delegate { };

    private void OnBecameInvisible()
    {
      ItemBecameInvisible();
    }
    
    private void OnBecameVisible()
    {
      ItemBecameVisible();
    }
  }
}
