using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Core.Comparers;
using Belsavel.Core.MeshMerge;
using Belsavel.Core.Services.Data;
using Belsavel.Events;
using Belsavel.InputHandling;
using Belsavel.Items;
using Belsavel.SlotBoard.Board;
using Belsavel.SlotBoard.ItemBehaviours;
using Belsavel.UI;
using Belsavel.UI.Components.Animations;
using TypeReferences;
using UnityEngine;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// Handles setting up a grid cell to house a cell item
	/// </summary>
	[RequireComponent(typeof(Collider))]
	public class Cell : MonoBehaviour, IEditableGridItem
	{
		#region Constants
		private const float kLookAngleThreshold = 45f;
		#endregion

		#region Static Vars
		public static string kCellLayerName = "Cells";

        /// <summary>
        /// Game Object is always going to walk through and assign the cells to "Cells". The idea is to have cells in a different layer when we don't want free floating cells on the board.
        /// Example: loading cells for an ObjectBoard.
        /// This way, we create a HashSet of the objects to exclude from the Cells layer group.
        /// The exception is temporary, the layer should be always assigned eventually when a cell collider is added.
        /// </summary>
        public static HashSet<int> gameObjectLayerChangeExcludeSet = new HashSet<int>();

	    #endregion

		#region Fields
		[SerializeField]
		protected ICellMessage _cellInfo;

		public CellItem item;
		public Transform pivot;

		private ICellDataSource _datasource;
		private ICellListener _listener;
		private bool _cellItemFirstLoad = true;
		private MeshMergeController _meshMergeController;
		private HashSet<Component> _cellItemDefinedBehaviours;
		private bool _itemRemoved;

		[SerializeField]
		[DisableInspectorOnPlay]
		[ClassImplements(typeof(IBoardPositionFinder))]
		private ClassTypeReference _positionFinderType;
		#endregion

		#region Static Events
		/// <summary>
		/// Invoked when then cell building is finalized
		/// </summary>
		public static readonly S8Event<Cell> CellBuildingFinalized = new S8Event<Cell>();

        /// <summary>
        /// Called when a Cell is destroyed
        /// </summary>
        public static event Action CellColliderRemoved = () => { };
		#endregion


		#region Delegates
		public delegate void CellCallback(Cell sender);
		public delegate void CellTransformCallback(Cell cell, TransformData fromTransform, TransformData toTransform);
		#endregion

		#region Events
		public event CellCallback CellDidAwake = (a) => { };
		public event CellCallback CellItemLoaded = (a) => { };
		public event CellCallback CellItemLoadFailed = (a) => { };
		public event CellTransformCallback CellTransformWillChange = (a,b,c) => { };
		public event CellTransformCallback CellTransformDidChange = (a, b, c) => { };
		public event CellCallback CellItemRefreshed = (a) => { };
		public event CellCallback CellWillBeDestroyed = (a) => { };
		#endregion

		#region Properties
		/// <summary>
		/// Gets the message containing information about this cell
		/// </summary>
		public ICellMessage CellInfo
		{
			get { return _cellInfo; }
            private set { _cellInfo = value; }
		}

		public Vector3 Position
		{
			get{ return CellInfo.BaseCell.GetPosition(); }
		}

		public Quaternion Rotation
		{
			get{ return CellInfo.BaseCell.GetRotation(); }
		}

	    public IBoardPositionFinder BoardPositionFinder
	    {
	        get
	        {
	            // A finder type from the map overrides the serialized type each time this is read.
	            // When neither is set, the null finder is returned instead of null.
	            var finderType = BoardPositionFinderMap.GetFinderTypeForCell(this);
	            if (finderType != null)
	            {
	                _positionFinderType = new ClassTypeReference(finderType);
	            }

	            if (_positionFinderType == null || _positionFinderType.Type == null)
	            {
	                return BoardPositionFinderRegistry.GetNullFinder();
	            }

	            return BoardPositionFinderRegistry.GetFinder(_positionFinderType.Type);
	        }
	    }
		#endregion

		#region Static Methods
		public static Cell GetCellWithCellId(ulong cellId)
		{
			var cellMessage = GameContextModel<BoardMessage, SharedBoard>.Instance.GetCellById(cellId);
			if (cellMessage == null)
			{
				return null;
			}
			return GetFirstValidCell(new []{ cellMessage });
		}

		public static Cell GetCellWithItemId(int itemId)
		{
			var cellMessageList = GameContextModel<BoardMessage, SharedBoard>.Instance.GetCellsWithItemId(itemId);
			return GetFirstValidCell(cellMessageList);
		}

		public static Cell GetCellWithBaseItemId(int itemId)
		{
			var cellMessageList = GameContextModel<BoardMessage, SharedBoard>.Instance.GetCellsWithBaseItemId(itemId);
			return GetFirstValidCell(cellMessageList);
		}

		public static Cell GetCellWithCategory(int category, int subcategory = 0)
		{
			var cellMessageList = GameContextModel<BoardMessage, SharedBoard>.Instance.GetCellsWithItemCategory(category, subcategory);
			return GetFirstValidCell(cellMessageList);
		}

		public static Cell[] GetCellsWithCategory(int category, int subcategory = 0)
		{
			var cellMessageList = GameContextModel<BoardMessage, SharedBoard>.Instance.GetCellsWithItemCategory(category, subcategory);
			return GetValidCells(cellMessageList);
		}

		protected static Cell GetFirstValidCell(ICellMessage[] cellMessageList)
		{
			Cell cell	= null;

			// Messages are checked in order, and the first whose cell is registered wins. An empty
			// list, or one with no registered cells, returns null.
			foreach(ICellMessage cellMessage in cellMessageList)
			{
				ulong cellId = cellMessage.BaseCell.cellId;

				cell = CellRegistry.Instance.GetCellById(cellId);

				if (cell != null)
				{
					return cell;
				}
			}

			return null;
		}

		protected static Cell[] GetValidCells(ICellMessage[] cellMessageList)
		{
			List<Cell> cells = new List<Cell>();

			foreach (ICellMessage cellMessage in cellMessageList)
			{
				ulong cellId = cellMessage.BaseCell.cellId;

				Cell cell = CellRegistry.Instance.GetCellById(cellId);
				cells.AddIfNotNull(cell);
			}

			return cells.ToArray();
		}

        // This comparison is for sorting cells by their distance to the board center.
        public static int CompareCellsByDistanceToBoardCenter(Cell a, Cell b) 
        {
            return a.GetDistanceToCenter().CompareTo(b.GetDistanceToCenter());
        }
		#endregion

		#region Init
		public void InitWithMessage(ICellMessage cellMessage, ICellDataSource cellDataSource, ICellListener listener)
		{
			_cellInfo = cellMessage;

			// Without a data source or an item, only the message is stored. No events are hooked
			// and nothing is loaded, and later calls that use the data source or listener will
			// find them unset.
			if(cellDataSource == null)
			{
				return;
			}

            if (item == null)
            {
                return;
            }

			_datasource = cellDataSource;
			_listener = listener;

			// These handlers are removed in OnDestroy. A second InitWithMessage would subscribe
			// them again.
			item.CellItemLoaded += OnCellItemLoaded;
			item.CellItemLoadFailed += OnCellItemLoadFailed;

			item.SetItemId(cellMessage.BaseCell.itemId);

			_cellItemDefinedBehaviours = new HashSet<Component>();

			RefreshCellLayer();
			RefreshCellItem();
		}

	    private void RefreshCellLayer()
		{
            gameObject.SetLayerRecursively(LayerMask.NameToLayer(CellItemLayer()), gameObjectLayerChangeExcludeSet);
		}

		public virtual void RefreshCellItem(bool resetPosition = true)
		{
			item.SetupWithCell(this);

			SetObjectName();

			if(resetPosition)
			{
				ResetPosition();
			}

            RefreshItemBehaviors();

		    _meshMergeController = gameObject.GetComponent<MeshMergeController>();

            ConfigureEntities();

			// Resetting this lets the next item load raise CellDidAwake again after a refresh or
			// upgrade.
			_cellItemFirstLoad = true;

		    CellItemRefreshed(this);
		}

		public void RefreshItemBehaviors()
		{
			var behaviours = new HashSet<Component>();

			// Remember not to attach behaviors and such when we're going to remove the cell in the same frame
			if(GameContextModel<BoardMessage, SharedBoard>.Instance.GetCellById(_cellInfo.BaseCell.cellId) != null)
			{
				// Attach serialized behaviours
				behaviours = AttachItemBehaviours();

				// Clean any behaviours that we attached
				foreach(var behaviour in _cellItemDefinedBehaviours)
				{
					// Only behaviours this cell added earlier and that the item no longer lists
					// are destroyed. Components added by other code are left alone.
					if(behaviour != null && !behaviours.Contains(behaviour))
					{
						Destroy(behaviour);
					}
				}
			}

			_cellItemDefinedBehaviours = behaviours;
		}

		/// <summary>
		/// Override to return a custom prefab name
		/// </summary>
		public virtual string CellItemPrefabName(int itemId)
		{
		    if (IsInBuildState)
		    {
		        return DefaultBuildingStatePrefabName(itemId);
		    }

            var itemInfo = ItemFactory.LoadById<ICellBoardItem>(itemId);
			string prefabName = itemInfo.PrefabName;

			// An empty prefab name falls back to a name built from the base item id, so all
			// upgrade levels share one default model.
			if(String.IsNullOrEmpty(prefabName))
			{
				prefabName = DefaultItemPrefabName(ItemUpgradeManager.Instance.BaseItemId(itemId));
			}

			return prefabName;
		}

		/// <summary>
		/// Override to return a custom prefab name, default is a combination of the prefix +  the itemId
		/// </summary>
		public virtual string DefaultItemPrefabName(int itemId)
		{
			// Ids of zero or below have no default prefab, and null is returned.
			if(itemId <= 0)
			{
				return null;
			}
			return "item_" + itemId;
		}

		/// <summary>
		/// Override to change the layer an item will be placed in. Default is
		/// kCellLayerName;
		/// </summary>
		public virtual string CellItemLayer()
		{
            return kCellLayerName;
		}

		private void SetObjectName()
		{
			if(item == null)
			{
				return;
			}
		}

		private HashSet<Component> AttachItemBehaviours()
		{
			if(item == null)
			{
				return new HashSet<Component>();
			}

			var itemInfo = item.ItemInfo;
            var filteredBehaviours = FilteredItemBehaviours(itemInfo.Behaviours);
			if(filteredBehaviours.Length == 0)
			{
				return new HashSet<Component>();
			}
            var behaviours = gameObject.GetOrAddComponentsFromStringArray(filteredBehaviours);

			return new HashSet<Component>(behaviours);
		}

		private void ConfigureEntities()
		{
			// Entities are skipped while the cell is being built. They attach on a later refresh
			// once building is done.
			if(item == null || !item.ItemInfo.IsValid() || CellInfo.BaseCell.IsBeingBuilt())
			{
				return;
			}

			if(GameContextModel<BoardMessage, SharedBoard>.Instance.GetCellById(_cellInfo.BaseCell.cellId) != null)
			{
				var itemInfo = item.ItemInfo;
				if(itemInfo.Entities.Length > 0)
				{
					// Attach multi entity item component that will attach our entities at the appropriate times
					var multiEntityItem = gameObject.GetOrAddComponent<MultiEntityItem>();
					multiEntityItem.InitializeWithEntities(itemInfo.Entities);
				}
			}
		}
		#endregion

		#region Item Behaviors

	    protected virtual string[] FilteredItemBehaviours(string[] prefilterBehaviours)
	    {
	        // While building, only CellBuildingBehaviour and behaviours that opt in through the
	        // attribute are kept. Types that can't be resolved, or have no attribute, are dropped.
	        if (!CellInfo.BaseCell.IsBeingBuilt())
	        {
	            return prefilterBehaviours;
	        }

	        var filteredBehaviours = new List<string>();
            filteredBehaviours.Add(typeof (CellBuildingBehaviour).FullName);

	        foreach (var prefilterBehaviour in prefilterBehaviours)
	        {
                var prefilterType = Type.GetType(prefilterBehaviour);
	            if (prefilterType == null)
	            {
	                continue;
	            }

	            var shouldFilterAttribute = prefilterType.GetAttribute<ShouldAttachWhileBuildingAttribute>();
	            if (shouldFilterAttribute != null)
	            {
	                if (shouldFilterAttribute.ShouldAttachWhileBuilding)
	                {
	                    filteredBehaviours.Add(prefilterBehaviour);
	                }
	                else
	                {
	                    continue;
	                }
	            }
	        }

	        return filteredBehaviours.ToArray();
	    }

	    #endregion

		#region Callback methods
		private void OnDestroy()
		{
		    if (item != null)
		    {
		        item.CellItemLoaded -= OnCellItemLoaded;
		        item.CellItemLoadFailed -= OnCellItemLoadFailed;
		    }
            CellColliderRemoved();
		}

		protected virtual void OnCellItemLoaded()
		{
		    if (_cellItemFirstLoad)
			{
				CellDidAwake(this);

                _cellItemFirstLoad = false;
			}

			CellItemLoaded(this);
		}

		private void OnCellItemLoadFailed()
		{
			CellItemLoadFailed(this);
		}

		private void OnObjectRotated(RotatableObject rotatableObject)
		{
			UpdatePivot();
		}

		// Needed for DraggableObject
		private void OnDragUpdated(DraggableObject draggableObject)
		{
			if(_datasource == null)
			{
				return;
			}

			if (!_datasource.ShouldCellsClampOnModel)
			{
				return;
			}

			// Clamp position in case delta took it out of bounds
			if (!_datasource.IsCellInsideModelBoundaries(this))
			{
				var boundedPosition = _datasource.GetCellPositionInModelSpace(this);
				// Only x and z are clamped. Height is kept so dragging along the model never
				// changes elevation.
				transform.position = new Vector3(boundedPosition.x, transform.position.y, boundedPosition.z);
			}
		}
		#endregion

		#region Movement
		/// <summary>
		/// Method for updating the position and rotation of the cell
		/// </summary>
		/// <param name="position"></param>
		/// <param name="rotation"></param>
		/// <returns></returns>
		public bool UpdatePosition(Vector3 position, Quaternion rotation)
		{
			transform.position = position;
			transform.rotation = rotation;

			return CommitPosition();
		}

		/// <summary>
		/// Method for updating the position of the cell. Should only be called after you have updated the position of the cell
		/// gameobject
		/// </summary>
		/// <returns></returns>
		public bool CommitPosition()
		{
			if(gameObject == null)
			{
				return false;
			}

			if (_datasource == null)
			{
				return false;
			}

			// Rejected placements snap back to the last committed position and rotation, so the
			// object never stays where it was dropped.
			if(!_datasource.IsCellPlacementValid(this))
			{
				ResetPosition();

                return false;
			}

			var validPosition = _datasource.GetCellPositionInModelSpace(this);

			TransformData fromTransform = new TransformData(CellInfo.BaseCell.GetPosition(), CellInfo.BaseCell.GetRotation());
			TransformData toTransform = new TransformData(validPosition, transform.rotation);

			// Dropping in the same spot is treated as no move. It returns false and fires no move
			// events, but still resets so the rotation and pivot line up with the stored data.
			if(fromTransform.Equals(toTransform))
			{
				ResetPosition();

				return false;
			}

			// Order matters: listeners hear "will move" before the transform changes, then "did
			// move" after the pivot and collider are updated.
			if(_listener != null)
			{
				_listener.CellWillMoveToPosition(this, fromTransform, toTransform);
			}

			CellTransformWillChange(this, fromTransform, toTransform);

			// The data source returns a model-space position, so it is written to localPosition
			// rather than the world position.
			transform.localPosition = validPosition;

			UpdatePivot();
			SetObjectName();

			if(_listener != null)
			{
				_listener.CellDidMoveToPosition(this, fromTransform, toTransform);
			}

			CellTransformDidChange(this, fromTransform, toTransform);

			return true;
		}

		public virtual void ResetPosition()
		{
			transform.localPosition = CellInfo.BaseCell.GetPosition();
			transform.localRotation = CellInfo.BaseCell.GetRotation();

			UpdatePivot();
		}

		/// <summary>
		/// Updates the pivot of the object so the collider is placed correctly
		/// </summary>
		public void UpdatePivot()
		{
			pivot.localPosition = PivotLocalPosition();
			pivot.localRotation = Quaternion.identity;

			SetupCollider();
		}

		protected virtual void SetupCollider()
		{
			BoxCollider bc = gameObject.GetComponent<BoxCollider>();

			// The item's y size maps to the collider's z, because the board footprint lies on the
			// x/z plane. The centre follows the pivot so the box covers the whole rotated
			// footprint, not just the origin tile.
			bc.size = new Vector3(item.Size.x, item.colliderHeight, item.Size.y);
			bc.center = pivot.localPosition;
		}

		/// <summary>
		/// Get the height of the item's bounding box
		/// </summary>
		public float GetItemColliderHeight()
		{
			return item.colliderHeight;
		}

		/// <summary>
		/// Set the height of the item's bounding box.
		/// </summary>
		public void SetItemColliderHeight(float newHeight)
		{
			item.colliderHeight = Mathf.Max(0f, newHeight); //Don't let the height go below 0
			UpdatePivot();
		}

		/// <summary>
		/// Takes a BoxCollider and uses its size and center to configure the boundary of the cell
		/// </summary>
		public void SetItemBoundingVolume(BoxCollider newCollider)
		{
			BoxCollider bc = gameObject.GetComponent<BoxCollider>();
			bc.size = newCollider.size;
			// The given centre is relative to the item, so the pivot offset is added to put it in
			// this cell's local space, the same way SetupCollider does.
			bc.center = newCollider.center + PivotLocalPosition();
		}

		/// <summary>
		/// Returns a TransformHolder transform from the LoadedItem if it has one, otherwise just the regular cell transform. Use this to anchor things (GUI, tooltips, etc) to the cell.
		/// </summary>
		public Transform Anchor
		{
			get
			{
				var loadedItem = item.LoadedItem;
				TransformHolder anchor = loadedItem.GetComponent<TransformHolder> ();
				if(anchor != null)
				{
					return anchor.transformRef;
				}
				return transform;
			}
		}

		protected virtual Vector3 PivotLocalPosition()
		{
			// Pivot offset is half the footprint minus one cell, so a 3x2 item gives (1, 0.5) and
			// a 1x1 item gives (0, 0). The sign flips below mirror that offset into the quadrant
			// the rotation faces.
			float x = (item.Size.x - 1) / 2.0f;
			float z = (item.Size.y - 1) / 2.0f;

			int rotation = PivotRotation();

			// Flip around the rotation
			if(rotation >= 270)
			{
				z = -z;
			}
			else if(rotation >= 180)
			{
				x = -x;
				z = -z;
			}
			else if(rotation >= 90)
			{
				x = -x;
			}

			return new Vector3(x, 0, z);
		}

		/// <summary>
		/// Gets the pivot position of this cell in world coordinates
		/// </summary>
		public Vector3 PivotWorldPosition
		{
			get
			{
				// Unlike PivotLocalPosition this ignores rotation sign, but Size is already
				// swapped for rotation. A 3x2 footprint gives an offset of (1, 0, 0.5) from the
				// transform.
				var pivotPosition = new Vector3(Size.x, 0, Size.y);

				pivotPosition -= new Vector3(1, 0, 1);
				pivotPosition *= .5f;

				return transform.position + pivotPosition;
			}
		}

		private int PivotRotation()
		{
			// Euler angles come back in 0-360 with float noise, so rounding first turns 359.9996
			// into 360 and the modulo maps it back to 0 instead of landing in the 270 branch.
			int rotation = Mathf.RoundToInt(transform.localRotation.eulerAngles.y);
			rotation %= 360;

			return rotation;
		}
		#endregion

		#region Validation
		public bool IsCellPlacementValid()
		{
			return _datasource.IsCellPlacementValid(this);
		}

		/// <summary>
		/// Adapt to new interface
		/// </summary>
		public bool IsItemPlacementValid()
		{
			return IsCellPlacementValid();
		}

		/// <summary>
		/// Method for detecting whether this cell is allowed to be rotated. Default implementation returns false while the cell
		/// is in preparation, being built or under construction
		/// </summary>
		/// <returns></returns>
		public virtual bool CanRotateCell()
		{
			if(CellInfo.BaseCell.IsInPreparation())
			{
				return false;
			}

			if(IsBeingBuilt())
			{
				return false;
			}

			if(IsUnderConstruction())
			{
				return false;
			}

			return true;
		}

		public bool IsFacingCell(Cell cell)
		{
			// Facing uses the committed rotation from the cell message, not the transform, so it
			// doesn't change during a drag until the move is committed.
			var facingVector = CellInfo.BaseCell.GetRotation() * Vector3.forward;
			var cellPosition = cell.transform.position - transform.position;

			float angle = Vector3.Angle(cellPosition, facingVector);
			// Vector3.Angle is already in 0-180, so the modulo never changes it. The other cell
			// counts as faced when it sits within 45 degrees of the stored forward direction.
			return angle % 360 <= kLookAngleThreshold;
		}

		public bool IsAdjacentToCell(Cell cell)
		{
		    return this.IsAdjacentToGridObject(cell);
		}

		public Cell[] GetAdjacentCells()
		{
			return _datasource.GetCellsAdjacentToCell(this);
		}

		public Vector3[] GetFreeAdjacentPositions()
		{
			return _datasource.GetFreePositionsAdjacentToCell(this, 0);
		}

		public Vector3[] GetPositionsOccupied()
		{
			return _datasource.GetPositionsOccupiedByCell(this);
		}

		public Vector3[] GetPositionsOccupiedByModel()
		{
			return _datasource.GetPositionsOccupiedByCellModel(this);
		}

		public Vector3? GetNearestFreePosition()
		{
			return _datasource.GetNearestFreePositionFromCell(this);
		}

		/// <summary>
		/// Gets a 2D rectangle from the 3D position of the cell occupies
		/// Note: this assumes that all cells use axis aligned square footprints
		/// </summary>
		public Rect GetBoundingRect(int distanceToCell = 0)
		{
			// Grid positions mark tile centres, so the rect starts half a unit back. A 2x2 cell at
			// (4, 7) with distance 1 covers x 2.5-6.5 and z 5.5-9.5.
			Vector2 translation = Vector2.one * -0.5f;
			Rect rect = new Rect(transform.position.x + translation.x - distanceToCell, transform.position.z + translation.y - distanceToCell, Size.x + (2.0f * distanceToCell), Size.y + (2.0f * distanceToCell));
			return rect;
		}

		/// <summary>
		/// Check to see if a point is in the cell's bounding box
		/// </summary>
		public bool ContainsPoint(Vector3 point)
		{
			Rect cellRect = GetBoundingRect();

			return cellRect.Contains(new Vector2(point.x, point.z));
		}

		/// <summary>
		/// Checks to see if the cell is within a certain distance of a position
		/// </summary>
		public bool PositionEquals(Vector3 position)
		{
			return transform.position.EqualsVector3(position, .01f);
		}

		/// <summary>
		/// Gets game object's distance to the center of the board
		/// </summary>
		public float GetDistanceToCenter()
		{
			return _datasource.GetCellDistanceToCenter(this);

		}
		#endregion

		#region Grid Position
		/// <summary>
		/// Returns the grid position of this cell. Units are rounded to nearest grid coordinate
		/// </summary>
		public IntVector2 GridPosition
		{
			get
			{
				int x = Mathf.RoundToInt (transform.position.x);
				int z = Mathf.RoundToInt (transform.position.z);
				return IntVector2.Of(x, z);
			}
		}

		public IntVector2 Size
		{
            get
            {
                // A cell with no message, base cell or item definition counts as 1x1, so the
                // bounds and pivot math still get a usable size.
                if (CellInfo == null)
                {
                    return IntVector2.One;
                }

                if (CellInfo.BaseCell == null)
                {
                    return IntVector2.One;
                }

                var itemInfo = ItemFactory.LoadById<ICellBoardItem>(CellInfo.BaseCell.itemId);

                if (itemInfo == null)
                {
                    return IntVector2.One;
                }

                // Footprint x and y are swapped for 90 and 270 degrees, so a 3x2 item rotated once
                // covers 2x3. Any angle that isn't a multiple of 90 also gives a nonzero remainder
                // and swaps.
                int rotation = Mathf.RoundToInt(transform.localRotation.eulerAngles.y);

                var itemSize = itemInfo.Size;
                if (rotation % 180 != 0)
                {
                    return IntVector2.Of(itemSize.y, itemSize.x);
                }

                return itemSize;
            }
		}

		public int GridRotation
		{
			get
			{
				return Mathf.RoundToInt (transform.localEulerAngles.y);
			}
		}
		#endregion

		#region Build State
		/// <summary>
		/// Returns whether or not the cell is ready
		/// </summary>
		public bool IsFullyBuilt()
		{
            return CellInfo.BaseCell.IsReady();
		}

		public bool IsBeingBuilt()
		{
			return CellInfo.BaseCell.IsBeingBuilt();
		}

		public bool IsUnderConstruction()
		{
			return CellInfo.BaseCell.IsConstructable();
		}

	    public virtual bool IsInBuildState
	    {
	        get
	        {
	            // Items with a build maturity of zero or less are never in a build state, whatever
	            // the cell reports.
	            if (this.BuildMaturity <= 0)
	            {
	                return false;
	            }
                else if (IsBeingBuilt())
	            {
	                return true;
	            }
	            return false;
	        }
	    }

	    public virtual string DefaultBuildingStatePrefabName(int itemId)
		{
            throw new Exception("Subclass of Cell should implement DefaultBuildingStatePrefabName(int itemId)");
		}

		#endregion

		#region Editable Grid Cell Properties
		public ulong CellId
		{
			get
            {
                return CellInfo.BaseCell.cellId;
            }
		}

		public virtual bool CanStoreCell()
		{
            if (_cellInfo.BaseCell.IsLocked())
            {
                return false;
            }

			if(_cellInfo.BaseCell.IsInPreparation())
			{
				return false;
			}

			if(IsBeingBuilt())
			{
				return false;
			}

			if(IsUnderConstruction())
			{
				return false;
			}

            var itemInfo = ItemFactory.LoadById<ICellBoardItem>(CellInfo.BaseCell.itemId);
			if(!itemInfo.IsStorable)
			{
				return false;
			}

			return true;
		}

		public bool StoreCell()
		{
			// The cell is destroyed only when the listener accepts the store. If it refuses, the
			// cell stays on the board.
			bool didStore = _listener.StoreCell(this);

			if(didStore)
			{
				DestroyCell();
			}

			return didStore;
		}

		public virtual bool CanSellCell()
		{
            if(_cellInfo.BaseCell.IsLocked())
            {
                return false;
            }

            var itemInfo = ItemFactory.LoadById<ICellBoardItem>(CellInfo.BaseCell.itemId);
            if(itemInfo.IsNonSellable)
            {
                return false;
            }

			return true;
		}

		public virtual bool CanSellCellFromStorage()
		{
            if(_cellInfo.BaseCell.IsLocked())
            {
                return false;
            }

		    var itemInfo = ItemFactory.LoadById<ICellBoardItem>(CellInfo.BaseCell.itemId);
		    if (itemInfo.IsNonSellable)
		    {
		        return false;
		    }

		    return true;
		}

		public void SellCell()
		{
			if(_listener.SellCell(this))
			{
				DestroyCell();
			}
		}

		public void SellCellFromStorage()
		{
			if(_listener.SellCellFromStorage(this))
			{
				DestroyCell();
			}
		}

		public void RemoveCell()
		{
			// Removal doesn't depend on the listener's result. The cell is always destroyed
			// afterwards.
			_listener.RemoveCell(this);
			DestroyCell();
		}

		public void DestroyCell()
		{

			// Handlers hear about destruction while the listener and data source are still set.
			// After this, any call that uses them will fail.
			CellWillBeDestroyed(this);

			_listener = null;
			_datasource = null;

			GameObject.Destroy(gameObject);
		}

		public bool IsAlreadyPurchasedCell()
		{
			return _datasource.IsAlreadyPurchasedCell(this);
		}

        public bool AddCell()
        {
            SetupStartTime();
            return _listener.AddCell(this);
        }

        public virtual void SetupStartTime()
        {
            // The start time is set maturity units past now, which is when building finishes.
            // Zero-maturity items keep their current start time.
            if (this.BuildMaturity > 0)
            {
                CellInfo.BaseCell.startTime = TimeUtils.Now + this.BuildMaturity;
            }
        }

        public virtual int BuildMaturity
        {
            get 
            {
                var itemInfo = ItemFactory.LoadById<ICellBoardItem>(CellInfo.BaseCell.itemId);
                return itemInfo.BuildMaturity;
            }
        }

		public void FinalizeBuilding()
		{
            RefreshCellLayer();
            CellBuildingFinalized.Invoke(this);
            EventManager.Broadcast(new UpdateHaveItemEvent(ItemId));
		}
		#endregion

		#region IEditableGridItem
		public virtual int ItemId
		{
			get { return CellInfo.BaseCell.itemId; }
		}

		public virtual Transform ObjectTransform
		{
			get { return this.transform; }
		}

		public virtual bool CanRotateEditableItem()
		{
			return CanRotateCell();
		}

		public virtual void RotateEditableItem()
		{
			var rotatedCell = GetComponent<RotatableCell>();
			if (rotatedCell != null)
			{
				// Each call turns the item a quarter turn, matching the 90-degree steps the pivot
				// and size math expect. Without a RotatableCell, nothing happens.
				rotatedCell.RotateObject(90f);
			}
		}

		public virtual bool CanStoreEditableItem()
		{
			return CanStoreCell();
		}

		public virtual bool StoreEditableItem()
		{
			return StoreCell();
		}

		public virtual bool CanSellEditableItem()
		{
			return CanSellCell();
		}

		public virtual void SellEditableItem()
		{
			SellCell();
		}

		public virtual bool CanSellItemFromStorage()
		{
			return CanSellCellFromStorage();
		}

		public virtual void SellItemFromStorage()
		{
			SellCellFromStorage();
		}

		public virtual void RemoveItem()
		{
            // The flag is set before the broadcast so "CellRemoved" receivers can already see it
            // through IsItemRemoved.
            _itemRemoved = true;

		    BroadcastMessage("CellRemoved", SendMessageOptions.DontRequireReceiver);
			RemoveCell();
		}

	    public virtual bool IsItemRemoved()
	    {
	        return _itemRemoved;
	    }

		public virtual bool IsPlacedInWorld()
		{
			return IsAlreadyPurchasedCell();
		}

		public virtual bool AddItem()
		{
			return AddCell();
		}

	    public MeshMergeController MeshMergeController
	    {
	        get
	        {
	            return _meshMergeController;
	        }
	    }
		#endregion

		#region Upgrades

		private bool CanUpgrade(ICellBoardItemUpgradeDataSource upgradeDataSource)
		{
			if(upgradeDataSource == null)
			{
				return false;
			}

			if(!upgradeDataSource.CanUpgrade(this))
			{
				return false;
			}

			return true;
		}

		public bool Upgrade(ICellBoardItemUpgradeDataSource upgradeDataSource, ICellBoardItemUpgradeDelegate upgradeDelegate)
		{
			if(!CanUpgrade(upgradeDataSource))
			{
				return false;
			}

			// Let anyone who needs to know, know we are getting ready to upgrade
			if (upgradeDelegate != null)
			{
				upgradeDelegate.CellItemWillUpgrade(this);
			}

			// Set the new item id
			this.CellInfo.BaseCell.itemId = upgradeDataSource.UpgradedItemId(this);
			this.item.SetItemId(CellInfo.BaseCell.itemId);

            // The upgraded item will also need an updated cell startTime
            SetupStartTime();

			// Refresh cell
			RefreshCellItem();

			// Let anyone who needs to know, know we just finished upgrading
			if (upgradeDelegate != null)
			{
				upgradeDelegate.CellItemUpgraded(this);
			}

			// Allow event system handle a cell upgrade event
			EventManager.Broadcast(new UpgradeItemEvent(this.CellInfo.BaseCell.itemId));

			return true;
		}
		#endregion
	}
}
