/*
 * Republishes per-cell drag, rotate, remove and edit-mode notifications as static events that
 * carry the cell's IEditableGridItem, so one subscription covers every cell. Each private handler
 * forwards to exactly one static event. Drag handlers pass the dragged object's world position,
 * and the rotate handler passes the local rotation. The grid item is fetched from this object
 * lazily and then cached.
 */
using Belsavel.Core;
using Belsavel.InputHandling;
using UnityEngine;

namespace Belsavel.CellBoard
{
  [RequireComponent(typeof(IGridObject))]
  public class CellEventManager : MonoBehaviour 
  {
    /// <summary>
    /// These events are static and shared by all cells; a subscriber stays attached until it
    /// unsubscribes, even after the object it belongs to is destroyed.
    /// </summary>
    public static S8Event<IEditableGridItem, Vector3> OnCellDragStarted = new S8Event<IEditableGridItem, Vector3>();
    public static S8Event<IEditableGridItem, Vector3> OnCellDragUpdated = new S8Event<IEditableGridItem, Vector3>();
    public static S8Event<IEditableGridItem, Vector3> OnCellDragEnded = new S8Event<IEditableGridItem, Vector3>();
    public static S8Event<IEditableGridItem, Quaternion> OnCellRotated = new S8Event<IEditableGridItem, Quaternion>();
    public static S8Event<IEditableGridItem> OnCellRemoved = new S8Event<IEditableGridItem>();
    
    public static S8Event<IEditableGridItem> OnDidEnterCellEditMode = new S8Event<IEditableGridItem>();
    public static S8Event<IEditableGridItem> OnWillLeaveCellEditMode = new S8Event<IEditableGridItem>();
    public static S8Event<IEditableGridItem> OnDidLeaveCellEditMode = new S8Event<IEditableGridItem>();
  
    private IEditableGridItem _editableGridItem;
    public IEditableGridItem EditableGridItem 
    {
      // GetComponent is retried on each access until a component implementing IEditableGridItem is
      // found, because only a non-null result is cached.
      get { 
        if(_editableGridItem == null) 
        { 
          _editableGridItem = this.gameObject.GetComponent<IEditableGridItem>();
        }
        return _editableGridItem;
      }
    }
    
    private void OnDragStarted(DraggableObject draggableObject)
    {
      // Drag events report transform.position, which is world space, while OnCellRotated reports
      // localRotation.
      OnCellDragStarted.Invoke(EditableGridItem, draggableObject.transform.position);
    }
    
    private void OnDragUpdated(DraggableObject draggableObject)
    {
      OnCellDragUpdated.Invoke(EditableGridItem, draggableObject.transform.position);
    }
    
    private void OnDragEnded(DraggableObject draggableObject)
    {
      OnCellDragEnded.Invoke(EditableGridItem, draggableObject.transform.position);
    }

    private void OnObjectRotated(RotatableObject rotatableObject)
    {
      OnCellRotated.Invoke(EditableGridItem, rotatableObject.transform.localRotation);
    }
    
    private void CellRemoved()
    {
      OnCellRemoved.Invoke(EditableGridItem);
    }
    
    private void DidEnterCellEditMode()
    {
      OnDidEnterCellEditMode.Invoke(EditableGridItem);
    }
    
    private void WillLeaveCellEditMode()
    {
      OnWillLeaveCellEditMode.Invoke(EditableGridItem);
    }
    
    private void DidLeaveCellEditMode()
    {
      OnDidLeaveCellEditMode.Invoke(EditableGridItem);
    }
  }
}
