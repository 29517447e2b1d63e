/*
 * Loads and owns the visual prefab for a cell's item and exposes the item's definition data and
 * load events. SetupWithCell checks ItemInfo, which SetItemId sets, then records the layer, prefab
 * name, parent cell and material state and requests the prefab through an ItemInstantiator. When
 * the instantiator returns, the old instance is destroyed and the new one is offset by the cell's
 * art offset and put on the cell layer. The material state is then cleared and CellItemLoaded is
 * raised, with CellItemFullyLoaded following after a fixed update. A failed load or an invalid
 * item raises CellItemLoadFailed instead.
 */
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using Belsavel.Items;
using System.Collections;
using UnityEngine;

namespace Belsavel.CellBoard
{
  public class CellItem : MonoBehaviour
  {
    public delegate void        CellItemLoadedDelegate();
    /// <summary>
    /// Each event starts with an empty delegate, so it can be raised without a null check when
    /// nothing is subscribed.
    /// </summary>
    public event CellItemLoadedDelegate CellItemLoaded = delegate { };
    public event System.Action<GameObject> CellItemFullyLoaded = delegate { };
    public event CellItemLoadedDelegate CellItemLoadFailed = delegate { };

    [TooltipAttribute("Bound height used for custom frustum culling"), RangeAttribute(0.5f, 10f)]
    public float cameraCullingHeight;
    [TooltipAttribute("Multiplier which changes the bound for camera frustum culling"), RangeAttribute(1f, 100f)]
    public float cullingBoundMultiplier = 2.0f;
    [TooltipAttribute("Height of the cell's box collider.")]
    public float colliderHeight = 2f;

    [SerializeField]
    private      ICellBoardItem _itemInfo = NullCellBoardItem.Instance;
    public      ICellBoardItem         ItemInfo {get{return _itemInfo;}}
    protected    Cell             _parentCell;
    private      int              _cellLayer;
    protected    CellMaterialState  _cellMaterialState;
    
    // Item instantiation
    [SerializeField]
    private      ItemInstantiator _itemInstantiator;
    private      GameObject       _loadedItem;      
    public       GameObject       LoadedItem{get{return _loadedItem;}}
    private      bool             _itemVisible;
    /// <summary>
    /// Prefab name of the request in flight; null while no request is pending.
    /// </summary>
    private      string           _requestedItemNameToLoad;
    private      string           _itemPrefabName;

    /// <summary>
    /// True from the start of a request until its success or failure callback clears the name.
    /// </summary>
    public bool IsLoadingItem
    {
      get { return _requestedItemNameToLoad != null; }
    }

    protected Vector3 ArtOffset
    {
      get
      {
        // Uses Unity's object check, so the offset is zero before SetupWithCell or after the
        // parent cell is destroyed.
        if (_parentCell)
          return new Vector3(0f, _parentCell.CellInfo.BaseCell.artOffsetY, 0f);
        else
          return Vector3.zero;
      }
    }

    public void ReloadItem()
    {
      LoadItemIfNecessary();
    }
    
    private void LoadItemIfNecessary()
    {
      // A new request starts when none is pending or the pending name differs from the current
      // prefab name. If the same prefab is already pending, no new request starts; the current
      // instance is destroyed instead, and the pending callback supplies the replacement.
      if(string.IsNullOrEmpty(_requestedItemNameToLoad) || !_requestedItemNameToLoad.Equals(_itemPrefabName))
      {
        // Any earlier request is stopped first so only the newest one can deliver an object.
        _itemInstantiator.StopLoading();
        
        _requestedItemNameToLoad = _itemPrefabName;
        _itemInstantiator.InstantiateItem(_itemPrefabName, newItem =>
        {
          // Cleared first so that IsLoadingItem is already false when the loaded handlers run.
          _requestedItemNameToLoad = null;
          
          if(_loadedItem != null)
          {
            // Destroy takes effect later in the frame, so the old object is deactivated first to
            // hide it at once.
            _loadedItem.SetActive(false);
            GameObject.Destroy(_loadedItem);
          }
          _loadedItem = newItem;
          
          // The art offset is added on top of the position the instantiator gave the object.
          _loadedItem.transform.position += ArtOffset;
          newItem.SetLayerRecursively(_cellLayer);

          ItemDidLoad();
        }, ()=>
        {
          _requestedItemNameToLoad = null;
          CellItemLoadFailed();
        });
      }
      else if(_loadedItem != null)
      {
        _loadedItem.SetActive(false);
        GameObject.Destroy(_loadedItem);
        _loadedItem = null;
      }
    }

    /// <summary>
    /// The material state is cleared before CellItemLoaded runs, so materials that listeners apply
    /// to the new object are not wiped afterwards.
    /// </summary>
    protected virtual void ItemDidLoad()
    {
      OnCellItemLoaded();
      CellItemLoaded();
      StartCoroutine(NotifyItemFullyLoaded());
    }

    protected virtual void OnCellItemLoaded()
    {
      if(_cellMaterialState != null)
      {
        _cellMaterialState.ClearCurrentMaterialState();
      }
    }

    private IEnumerator NotifyItemFullyLoaded()
    {
      // CellItemFullyLoaded fires only after the next physics step, one fixed update after
      // CellItemLoaded.
      yield return new WaitForFixedUpdate();
      CellItemFullyLoaded(_loadedItem);
    }

    public void SetItemId(int itemId)
    {
      _itemInfo = ItemFactory.LoadById<ICellBoardItem>(itemId);
    }

    public virtual void SetupWithCell(Cell cell)
    {
      // An item that is not valid disables this component and raises the failure event without
      // requesting any prefab.
      int itemId = ((IItemIdInfo)ItemInfo).ItemId;
      if(!ItemInfo.IsValid())
      {
        enabled = false;
        CellItemLoadFailed();
        return;
      }
      
      _cellLayer = LayerMask.NameToLayer(cell.CellItemLayer());
      this.name  = cell.gameObject.name;

      if(_itemInstantiator == null)
      {
        // An instantiator assigned in the inspector is kept; otherwise one is fetched or added on
        // this object.
        _itemInstantiator = GameObjectExtensions.GetOrAddComponent<ItemInstantiator>(this.gameObject);
      }
      _itemPrefabName  = cell.CellItemPrefabName(itemId);
      _parentCell        = cell;
      _cellMaterialState   = cell.gameObject.GetComponent<CellMaterialState>();
      
      // The load starts last because its callback reads _cellLayer and, through ArtOffset,
      // _parentCell.
      ReloadItem();
    }

    public int ItemId
    {
      get { return ((IItemIdInfo)ItemInfo).ItemId; }
    }
    public string Name
    {
      get 
      {
        // The IItem definition is loaded again on every access.
        IItem item = ItemFactory.LoadById<IItem>(((IItemIdInfo)ItemInfo).ItemId);
        return item.Name;
      }
    }
    public IntVector2 Size
    {
      get { return ItemInfo.Size; }
    }
    public int Category
    {
      get { return ItemInfo.Category; }
    }
    public int SubCategory
    {
      get { return ItemInfo.SubCategory; }
    }
    public int StorageType
    { 
      get { return GameContextModel<StringToIntDictionaryMessage, BoardStorageTypeMap>.Instance.StorageTypeForItem(ItemInfo); }
    }
    public int Maturity
    {
      get { return ItemInfo.Maturity; }
    }

    public long RemainingTime
    {
      // Becomes negative once the limited end time has passed.
      get { return ItemInfo.LimitedEndTime - TimeUtils.Now;  }
    }

    public bool IsLimitedTimeItem
    {
      get { return ItemInfo.IsLimitedTimeItem; }
    }
  }
}
