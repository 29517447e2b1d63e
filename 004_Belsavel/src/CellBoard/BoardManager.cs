/*
 * Loads a board from the shared SharedBoard model into Unity objects and answers placement queries
 * for its cells. It keeps the IGrid occupancy, the model and the cell GameObjects in step.
 * ReloadData rebuilds the view: it sets up the grid from the model's bounding rects, then
 * instantiates one Cell per model cell and counts item loads to report progress. Adding, moving,
 * storing, selling and removing cells each update the model and the grid, queue a change event for
 * the ChangeEventController, and raise the static board events. Physics casts on the adjacency
 * layers find neighbouring cells, grid slots supply free positions, and NextCellId rests on
 * _highestCellId, which rises as cells are loaded or added.
 */
namespace Belsavel.CellBoard
{
    using System;
    using System.Collections.Generic;
    using Belsavel.Core;
    using Belsavel.Core.Initialization;
    using Belsavel.GameModes;
    using Belsavel.Items;
    using TypeReferences;
    using Belsavel.Core.ChangeEvents;
    using S8Debug = Belsavel.Core.Debug;
    using Belsavel.Currency;
    using UnityEngine;
    using Belsavel.Events;

    public class BoardManager : BoardFeature, ICellDataSource, ICellListener, IProgressNotifier
    {
        /// <summary>
        /// Raised by AddCell after the cell is in the model and grid and its item has been
        /// refreshed.
        /// </summary>
        public static S8Event<Cell> OnCellAddedToBoard = new S8Event<Cell>();
        /// <summary>
        /// Raised by RemoveCell after the grid releases the cell but before the model drops it.
        /// </summary>
        public static S8Event<Cell> OnCellRemovedFromBoard = new S8Event<Cell>();
        /// <summary>
        /// Note: this event is invoked right after the initial cells are instantiated to the board,
        /// prior of its items being fully loaded.
        /// </summary>
        public static S8Event<List<Cell>> OnInitialCellsAddedToBoard = new S8Event<List<Cell>>();
        /// <summary>
        /// Raised before a move with the old and new transforms; the model and grid are not touched
        /// yet.
        /// </summary>
        public static S8Event<Cell, TransformData, TransformData> OnCellTransformWillChange = new S8Event<Cell, TransformData, TransformData>();
        /// <summary>
        /// Raised after the model position and grid occupancy have been updated to the new
        /// transform.
        /// </summary>
        public static S8Event<Cell, TransformData, TransformData> OnCellTransformDidChange = new S8Event<Cell, TransformData, TransformData>();
        /// <summary>
        /// Raised only when an existing board view is about to be destroyed, so not on the first
        /// ReloadData.
        /// </summary>
        public static S8Event OnBoardWillDestroy = new S8Event();
        /// <summary>
        /// Raised on every ReloadData, including the first, before the new view is built.
        /// </summary>
        public static S8Event OnBoardDestroyed = new S8Event();

        /// <summary>
        /// Raised once per finished or failed item load; the empty delegate lets it be invoked with
        /// no subscribers.
        /// </summary>
        public event Action<IProgressNotifier> ProgressUpdatedEvent = delegate {};
        /// <summary>
        /// Raised when the loaded count reaches the number of model cells.
        /// </summary>
        public event Action<IProgressNotifier> ProgressCompleteEvent = delegate {};

        [SerializeField]
        protected GameObject _cellPrefab;
        /// <summary>
        /// Parent of all cell GameObjects; ReloadData recreates it, so destroying it removes every
        /// cell view at once.
        /// </summary>
        private GameObject _boardView;
        /// <summary>
        /// Largest cell id seen among loaded and added cells; NextCellId adds one to it.
        /// </summary>
        private ulong _highestCellId = 0;

        /// <summary>
        /// Set in HandleAwake, so the last manager to wake is the one stored here.
        /// </summary>
        public static BoardManager Instance;

        /// <summary>
        /// Layers hit by the physics casts in GetCellsAdjacentToCell and GetCellAtPosition.
        /// </summary>
        [SerializeField]
        private LayerMask _adjacencyCheckLayers;

        /// <summary>
        /// Grid type created by reflection the first time Grid is read.
        /// </summary>
        [ClassImplements(typeof(IGrid))]
        public ClassTypeReference gridTypeRef;
        private IGrid _grid;

        /// <summary>
        /// Counts for the current load; SetupCells sets them and UpdateItemLoadProgress advances
        /// them.
        /// </summary>
        private int _totalCellsToLoad;
        private int _totalCellsLoaded;

        public float Progress
        {
            get { return CellLoadProgress; }
        }

        /// <summary>
        /// Reading this reserves nothing: CreateCell uses it without raising _highestCellId, which
        /// only rises in SetupCells and AddCell, so the value stays the same until a cell is added.
        /// </summary>
        public ulong NextCellId
        {
            get { return _highestCellId + 1; }
        }

        [SerializeField]
        public SharedBoard Model
        {
            get { return GameContextModel<BoardMessage, SharedBoard>.Instance; }
        }

        /// <summary>
        /// Maps the model's 2D center onto the XZ plane at height 0, e.g. center (4, 6) gives (4,
        /// 0, 6).
        /// </summary>
        public Vector3 BoardCenter
        {
            get
            {
                Vector2 modelCenter = Model.Center;
                return new Vector3(modelCenter.x, 0, modelCenter.y);
            }
        }

        /// <summary>
        /// If set to false, the cells will not be clamped to model size when placed or moved
        /// </summary>
        public virtual bool ShouldCellsClampOnModel
        {
            get { return true; }
        }

        public IGrid Grid
        {
            // Created once and cached, so SetupGrid, the highlighter and every query share the
            // same instance.
            get
            {
                if(_grid == null)
                {
                    
                    if(gridTypeRef == null)
                    {
                        S8Debug.LogWarning("[BoardManager] no GridType found... defaulting to SquareGrid");
                    }
                    _grid = Activator.CreateInstance(gridTypeRef.Type) as IGrid;
                }
                return _grid;
            }
        }

        /// <summary>
        /// Registers this manager as the static Instance and as owner of a new BoardCellFactory.
        /// </summary>
        protected override void HandleAwake()
        {
            BoardCellFactory.Instance = new BoardCellFactory(this);
            Instance = this;
            // A bare placeholder object gives Instantiate something to copy when no prefab is
            // assigned.
            if (_cellPrefab == null)
            {
                _cellPrefab = new GameObject("ERROR_CELL_NOT_FOUND");
            }
        }

        /// <summary>
        /// Handlers are attached to static events here and detached in HandleOnDestroy; the pairs
        /// must match, or the static events keep calling a destroyed manager.
        /// </summary>
        void Start()
        {
            BoardExpansionFeatureModel.OnExpansionAdded += HandleOnExpansionAdded;
            CellEventManager.OnCellDragEnded += HandleOnCellDragEnded;
            CellEventManager.OnCellRotated += HandleOnCellRotated;
        }

        protected override void HandleOnDestroy()
        {
            BoardExpansionFeatureModel.OnExpansionAdded -= HandleOnExpansionAdded;
            CellEventManager.OnCellDragEnded -= HandleOnCellDragEnded;
            CellEventManager.OnCellRotated -= HandleOnCellRotated;
        }

        /// <summary>
        /// Letting go of a placed cell commits where it was dropped; a cell not yet placed waits
        /// to be added.
        /// </summary>
        private void HandleOnCellDragEnded(IEditableGridItem item, Vector3 position)
        {
            // The position argument is not read; CommitPosition works from the cell's own current
            // state.
            Cell cell = item as Cell;
            if (cell != null && cell.IsPlacedInWorld())
            {
                cell.CommitPosition();
            }
        }

        /// <summary>
        /// A placed cell's turn is committed as a let-go is.
        /// </summary>
        private void HandleOnCellRotated(IEditableGridItem item, Quaternion rotation)
        {
            // A zero position is enough here because the drag handler ignores it.
            HandleOnCellDragEnded(item, Vector3.zero);
        }

        /// <summary>
        /// Fraction of cell items loaded, from 0 to 1; e.g. 3 of 4 loaded gives 0.75, and a board
        /// with no cells counts as fully loaded.
        /// </summary>
        float CellLoadProgress
        {
            get
            {
                if (_totalCellsToLoad == 0)
                {
                    return 1;
                }
                return (float)_totalCellsLoaded / (float)_totalCellsToLoad;
            }
        }

        protected override void ReloadData()
        {
            // Old cell views go with the old board view; the will-destroy event fires only if
            // there was one.
            if (_boardView != null)
            {
                OnBoardWillDestroy.Invoke();
                Destroy(_boardView);
            }
            // The game mode is reset before the new board is built.
            GameModeManager.Instance.EnableInitialGameMode();
            OnBoardDestroyed.Invoke();
            _boardView = new GameObject(Model.Description);
            _boardView.transform.parent = transform;
            // The whole board moves to the model position, so cells placed under _boardView follow
            // it.
            transform.position = Model.Position;
            // The grid must exist before SetupCells, which registers each cell with it.
            SetupGrid();
            SetupCells();
        }

        private void SetupGrid()
        {
            // Parenting the grid to this transform and giving it the model's outer and valid rects
            // defines where cells may go.
            Grid.SetParent(transform);
            Grid.SetupWithBoundingRects(Model.BoundingRect, Model.ValidBoundingRects);

            HighlightGridOnCellDrag highlighter = gameObject.AddComponent<HighlightGridOnCellDrag>();
            highlighter.SetGrid(Grid);
        }

        private void SetupCells()
        {
            // With no cell list, the load counters and _highestCellId keep their previous values
            // and no initial-cells event is raised.
            if (Model.Cells == null)
            {
                return;
            }
            // Ids restart from the loaded cells; e.g. ids 3, 7 and 5 leave _highestCellId at 7, so
            // NextCellId is 8.
            _highestCellId = 0;
            _totalCellsToLoad = Model.Cells.Count;
            _totalCellsLoaded = 0;
            List<Cell> cells = new List<Cell>();
            using (var enumerator = Model.Cells.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var current = enumerator.Current;
                    GameObject cellWrapper = InstantiateBoardElementForCell(current);
                    Cell cell = cellWrapper.GetComponent<Cell>();
                    // Listeners are attached before InitWithMessage, so an item load that
                    // completes during that call is still counted.
                    AttachCellItemListeners(cell);

                    cell.InitWithMessage(current, this, this);
                    ulong currentId = current.BaseCell.cellId;
                    if (currentId > _highestCellId)
                    {
                        _highestCellId = currentId;
                    }
                    cells.Add(cell);
                    // Each loaded cell is marked on the grid, so later placement checks see its
                    // slots as occupied.
                    Grid.ObjectPlacedOnGrid(cell);
                }
            }
            // Raised once with every instantiated cell, before their items have finished loading.
            OnInitialCellsAddedToBoard.Invoke(cells);
        }

        /// <summary>
        /// A failed load still advances progress so the count can reach the total; removing the
        /// listeners afterwards keeps it to one count per cell.
        /// </summary>
        private void HandleCellItemLoadFailed(Cell sender)
        {
            UpdateItemLoadProgress();
            RemoveCellItemListeners(sender);
        }

        private void HandleCellItemLoaded(Cell sender)
        {
            UpdateItemLoadProgress();
            RemoveCellItemListeners(sender);
        }

        private void UpdateItemLoadProgress()
        {
            _totalCellsLoaded++;
            ProgressUpdatedEvent(this);
            // Equality means completion fires once, on the load that brings the count to the
            // total; with zero cells it is never raised.
            if (_totalCellsLoaded == _totalCellsToLoad)
            {
                ProgressCompleteEvent(this);
            }
        }

        private void AttachCellItemListeners(Cell cell)
        {
            cell.CellItemLoaded += HandleCellItemLoaded;
            cell.CellItemLoadFailed += HandleCellItemLoadFailed;
        }

        private void RemoveCellItemListeners(Cell cell)
        {
            cell.CellItemLoaded -= HandleCellItemLoaded;
            cell.CellItemLoadFailed -= HandleCellItemLoadFailed;
        }

        private GameObject InstantiateBoardElementForCell(ICellMessage cellMessage)
        {
            // CellWrapperPrefab chooses the prefab per message, and the copy is parented under the
            // current board view.
            GameObject cellWrapper = Instantiate(CellWrapperPrefab(cellMessage));
            cellWrapper.transform.parent = _boardView.transform;
            return cellWrapper;
        }

        /// <summary>
        /// Cell wrapper depends on specific children of game needs, so on derived
        /// classes should override this method to provide the wrapper
        /// </summary>
        /// <param name="cellMessage">Cell message.</param>
        protected virtual GameObject CellWrapperPrefab(ICellMessage cellMessage)
        {
            return _cellPrefab;
        }

        public virtual int getNumberOfUserExpansions()
        {
            // Counts the keys of the model's user expansion data.
            return Model.UserExpansions.data.Keys.Count;
        }

        /// <summary>
        /// Handles BoardExpansionFeatureModel.OnExpansionAdded by adding the expansion's integer
        /// bounding rect to the grid, so its slots become usable.
        /// </summary>
        public void HandleOnExpansionAdded(int expansionId)
        {
            IExpansionMessage expansion = GameContextModel<ExpansionDictionaryMessage, SharedExpansionList>.Instance.GetExpansionById(expansionId);
            Grid.ExpandWithBoundingRect(expansion.BaseExpansion.GetIntBoundingRect());
        }
        #region IBoardData
        public bool IsCellPlacementValid(Cell cell)
        {
            // A null cell is invalid; otherwise the grid decides.
            if (cell == null)
            {
                return false;
            }
            return Grid.IsObjectPlacementValid(cell);
        }

        public bool IsCellInsideModelBoundaries(Cell cell)
        {
            
            // Example: a 2x2 cell rect at (-0.5, -0.5) moves to (0, 0) and passes only if the
            // model rect contains it entirely.
            Rect cellBoundingRect = cell.GetBoundingRect();

            //Test if cell is inside in grid, Grid has negative offset
            Vector2 offset = new Vector2(0.5f, 0.5f);
            cellBoundingRect.position = cellBoundingRect.position + offset;
            return Model.BoundingRect.floatRect.Contains(cellBoundingRect);
        }

        public bool IsPositionValid(Vector3 position)
        {
            // The position is rounded to a board point and tested as a one-slot object, so any
            // point that rounds into a free valid slot counts.
            IntVector2 boardPoint = GetBoardPoint(position);
            GridObject temporaryObject = new GridObject(boardPoint, 0, IntVector2.One);
            return Grid.IsObjectPlacementValid(temporaryObject);
        }

        public Vector3 GetCellPositionInModelSpace(Cell cell)
        {
            return Grid.GetObjectPositionInGrid(cell);
        }

        public float GetCellDistanceToCenter(Cell cell)
        {
            // Measured in world space from BoardCenter, so height differences count too.
            return Vector3.Distance(BoardCenter, cell.transform.position);
        }
        #endregion

        #region ICellData
        public Cell[] GetCellsAdjacentToCell(Cell cell)
        {
            // The radius is half a slot diagonal, e.g. about 0.707 for SlotSize 1; the cast starts
            // that far plus 0.01 below the cell's grid position and sweeps up the same distance.
            float sphereRadius = Mathf.Sqrt(2) * Grid.SlotSize * 0.5f;
            float clampValue = 0.01f;
            float castDistance = sphereRadius + clampValue;
            // GridPosition x and y map to world x and z.
            Vector3 sphereCenter = new Vector3(cell.GridPosition.x, 0f, cell.GridPosition.y);
            Vector3 castStartPoint = sphereCenter + (Vector3.down * castDistance);
            Ray ray = new Ray(castStartPoint, Vector3.up);
            int mask = _adjacencyCheckLayers.value;
            RaycastHit[] hits = Physics.SphereCastAll(ray, sphereRadius, castDistance, mask);
            if (hits.Length == 0)
            {
                return new Cell[0];
            }

            List<Cell> adjacentCells = new List<Cell>();
            // Colliders without a Cell, and cells that the given cell does not report as adjacent,
            // are dropped.
            foreach (RaycastHit hit in hits)
            {
                GameObject hitGo = hit.collider.gameObject;
                Cell hitCell = hitGo.GetComponent<Cell>();
                if (hitCell == null || !cell.IsAdjacentToCell(hitCell))
                {
                    continue;
                }
                adjacentCells.Add(hitCell);
            }
            return adjacentCells.ToArray();
        }

        public Cell GetCellAtPosition(Vector3 position)
        {
            // A straight ray starts 10 units below the position and runs up 11 units, so the
            // radius only lengthens the ray. The result is the Cell on the hit collider, or null
            // when nothing is hit or the hit object has no Cell.
            float sphereRadius = 1;
            float castDistance = 10;
            Vector3 castStartPoint = position + (Vector3.down * castDistance);
            Ray ray = new Ray(castStartPoint, Vector3.up);
            RaycastHit hit;
            if (!Physics.Raycast(ray, out hit, castDistance + sphereRadius, (int)_adjacencyCheckLayers))
            {
                return null;
            }
            else
            {
                GameObject hitGo = hit.collider.gameObject;
                return hitGo.GetComponent<Cell>();
            }
        }

        public Vector3[] GetFreePositionsAdjacentToCell(Cell cell, int layer = 0)
        {
            List<Vector3> freePositions = new List<Vector3>();
            // Only valid, empty slots are kept, and their transform positions are returned.
            List<IGridSlot> adjacentSlots = Grid.GetSlotsAdjacentToObject(cell, layer);
            foreach (IGridSlot slot in adjacentSlots)
            {
                if (slot.ContainsObject || !slot.IsValid)
                    continue;
                freePositions.Add(slot.TransformPosition);
            }
            return freePositions.ToArray();
        }

        public Vector3[] GetFreePositionsAdjacentsToPosition(Vector3 position)
        {
            // Rounds to the nearest board point as GetBoardPoint does, and uses the default layer
            // of GetSlotsAdjacentToObject.
            IntVector2 boardPoint = IntVector2.Of(Mathf.RoundToInt(position.x), Mathf.RoundToInt(position.z));
            GridObject temporaryObject = new GridObject(boardPoint, 0, IntVector2.One);
            List<Vector3> freePositions = new List<Vector3>();
            List<IGridSlot> adjacentSlots = Grid.GetSlotsAdjacentToObject(temporaryObject);
            foreach (IGridSlot slot in adjacentSlots)
            {
                if (slot.ContainsObject || !slot.IsValid)
                    continue;
                freePositions.Add(slot.TransformPosition);
            }
            return freePositions.ToArray();
        }

        public Vector3[] GetPositionsOccupiedByCell(Cell cell)
        {
            List<IGridSlot> occupiedSlots = Grid.GetSlotsOccupiedByObject(cell);
            Vector3[] result = new Vector3[occupiedSlots.Count];
            for (int i = 0; i < occupiedSlots.Count; i++)
            {
                result[i] = occupiedSlots[i].TransformPosition;
            }
            return result;
        }

        public Vector3[] GetPositionsOccupiedByCellModel(Cell cell)
        {
            // The grid is asked about a CellModelGridObject built from the cell rather than the
            // cell itself, so the result may differ from GetPositionsOccupiedByCell.
            CellModelGridObject modelObject = new CellModelGridObject(cell);
            List<IGridSlot> occupiedSlots = Grid.GetSlotsOccupiedByObject(modelObject);
            Vector3[] result = new Vector3[occupiedSlots.Count];
            for (int i = 0; i < occupiedSlots.Count; i++)
            {
                result[i] = occupiedSlots[i].TransformPosition;
            }
            return result;
        }

        public Vector3? GetNearestFreePositionFromCell(Cell cell)
        {
            // Searches rings of slots around the cell, widening by one slot each round, and
            // returns the first free valid slot.
            int slotLayerWidth = 1;
            Rect cellRect = cell.GetBoundingRect(slotLayerWidth);
            Rect boardRect = Model.BoundingRect.floatRect;

            // Stops once the cell rect, widened by the current ring, covers the whole board rect;
            // null is then returned.
            while(!cellRect.Contains(boardRect))
            {
                var slots = Grid.GetSlotsAdjacentToObject(cell, slotLayerWidth, true);

                foreach(var slot in slots)
                {
                    if(!slot.ContainsObject && slot.IsValid)
                    {
                        return slot.TransformPosition;
                    }
                }

                slotLayerWidth++;
                cellRect = cell.GetBoundingRect(slotLayerWidth);
            }
            return null;
        }

        public Vector3? GetNearestFreePositionFromPoint(Vector3 point)
        {
            IntVector2 boardPoint = IntVector2.Of(Mathf.RoundToInt(point.x), Mathf.RoundToInt(point.z));
            GridObject temporaryObject = new GridObject(boardPoint, 0, IntVector2.One);
            // If the rounded one-slot spot can be placed, the original unrounded point is
            // returned.
            if (Grid.IsObjectPlacementValid(temporaryObject))
            {
                return point;
            }

            int slotLayerWidth = 0;

            // Ring widths run from 0 up to one less than the smaller model side; e.g. a 20 by 10
            // model tries widths 0 to 9 before returning null.
            while (slotLayerWidth < Model.BoundingRect.width && slotLayerWidth < Model.BoundingRect.height)
            {
                var slots = Grid.GetSlotsAdjacentToObject(temporaryObject, slotLayerWidth, true);
                foreach (var slot in slots)
                {
                    if (!slot.ContainsObject && slot.IsValid)
                    {
                        return slot.TransformPosition;
                    }
                }
                slotLayerWidth++;
            }

            return null;
        }

        public bool IsAlreadyPurchasedCell(Cell cell)
        {
            return Model.IsAlreadyPurchasedCell(cell.CellId);
        }
        #endregion

        #region ICellListener
        public void CellWillMoveToPosition(Cell cell, TransformData fromTransform, TransformData toTransform)
        {
            OnCellTransformWillChange.Invoke(cell, fromTransform, toTransform);
        }

        public void CellDidMoveToPosition(Cell cell, TransformData fromTransform, TransformData toTransform)
        {
            // Model first, then grid, so listeners of the did-change event see both updated.
            Model.SetCellPosition(cell.CellInfo.BaseCell.cellId, toTransform.position, toTransform.rotation);
            Grid.ObjectPlacedOnGrid(cell);
            OnCellTransformDidChange.Invoke(cell, fromTransform, toTransform);
        }

        public bool StoreCell(Cell cell)
        {
            // The cell is removed from the board only when the model accepts the store; otherwise
            // nothing changes.
            if (Model.StoreCell(cell.CellId))
            {
                RemoveCell(cell);
                return true;
            }
            return false;
        }

        public bool SellCell(Cell cell)
        {
            // Both checks come before any coins are credited, so a refusal changes nothing.
            if (!cell.CanSellEditableItem())
            {
                return false;
            }
            ICellBoardItem cellItem = ItemFactory.LoadById<ICellBoardItem>(cell.ItemId);
            if (!cellItem.IsValid())
            {
                return false;
            }
            // Coins are credited and a sell change event is queued before the cell leaves the grid
            // and model.
            CurrencyManager.Instance.AddCurrency(cellItem.SellingPrice, CurrencyType.Coins);
            SellCellChangeEventMessage changeEventMessage = new SellCellChangeEventMessage(cell.CellId);
            ChangeEventController.Instance.AddChangeEvent(changeEventMessage);
            RemoveCell(cell);
            return true;
        }

        public virtual bool CanAddCell(Cell cell)
        {
            if (cell == null) { return false; }
            ICellBoardItem cellItem = ItemFactory.LoadById<ICellBoardItem>(cell.ItemId);
            if (!cellItem.IsValid())
            {
                return false;
            }
            bool purchasable = cellItem.CanPurchase();
            // A cell can be added when its item is in storage or can be purchased.
            if (!BoardStorageManager.Instance.HasItem(cell.ItemId) && !purchasable)
            {
                return false;
            }

            return true;
        }
        #endregion

        public void EnterGroundEditMode(int itemId)
        {
            // The static tile id is set before the mode is enabled, and the mode receives this
            // object's listeners.
            GroundEditMode.tileId = itemId;
            var gameModeListeners = GetComponents<IGameModeListener<GroundEditMode>>();
            GameModeManager.Instance.EnableGameMode<GroundEditMode>(gameModeListeners);
        }

        public void CreateCell(int itemId, int flags, Action<Cell> creationCallback)
        {
            Cell cell = CreateCell(itemId, flags);
            // The callback runs only for a created cell; if the finder returns no point, the cell
            // keeps the position CreateCell gave it.
            if (cell != null)
            {
                TransformData? transformData = cell.BoardPositionFinder.GetRecommendedPointForNewItem(cell, this);
                if (transformData != null)
                {
                    cell.transform.position = transformData.Value.position;
                    cell.transform.rotation = transformData.Value.rotation;
                    // The pivot is refreshed after both position and rotation are set.
                    cell.UpdatePivot();
                }
                creationCallback(cell);
            }
        }

        public Cell CreateCell(int itemId, int flags, Vector3 position = new Vector3(), Quaternion rotation = new Quaternion())
        {
            // Builds a fresh message carrying the next id; the cell joins the model and grid only
            // in AddCell.
            ICellMessage cellMessage = CellMessageFactory.MakeCellMessage(flags);
            cellMessage.BaseCell.cellId = NextCellId;
            cellMessage.BaseCell.SetPosition(position);
            cellMessage.BaseCell.SetRotation(rotation);
            cellMessage.BaseCell.itemId = itemId;

            GameObject cellWrapper = InstantiateBoardElementForCell(cellMessage);
            Cell cell = cellWrapper.GetComponent<Cell>();
            cell.InitWithMessage(cellMessage, this, this);
            return cell;
        }

        /// <summary>
        /// This method is used to call proper event if cell is bought
        /// </summary>
        /// <param name="cellBoardItem"></param>
        protected virtual void PurchaseCell(ICellBoardItem cellBoardItem)
        {
            cellBoardItem.Purchase();
        }

        public virtual bool AddCell(Cell cell)
        {
            if (!CanAddCell(cell))
            {
                return false;
            }

            // Position is taken from the grid in model space and converted to server coordinates,
            // which are rounded into the change event.
            Vector3 cellPosition = GetCellPositionInModelSpace(cell);
            Vector3 cellCoord = cellPosition.ClientToServerVector();
            int cellRotation = cell.transform.localRotation.ClientToServerRotation();
            bool itemWasPurchased = false;
            int itemCashCost = 0;

            if(cell.transform.parent != _boardView.transform)
            {
                // Cell will later be parented outside the board;
                // Right now we only parent it inside the board so that
                // any rotations and transformations inside the board
                // coordinate space convert to board model space nicely
                cell.transform.SetParent(_boardView.transform, true);
            }

            cell.CellInfo.BaseCell.SetPosition(cellPosition);
            cell.CellInfo.BaseCell.SetRotation(cell.transform.localRotation);
            // The cell is recorded in the model and grid before any events, and _highestCellId is
            // raised so NextCellId moves past this id.
            Model.AddCell(cell.CellInfo);
            Grid.ObjectPlacedOnGrid(cell);
            if (cell.CellId > _highestCellId)
            {
                _highestCellId = cell.CellId;
            }

            // A stored item is unstored without charge; otherwise the item is purchased and its
            // cash cost kept for the spend event.
            if (BoardStorageManager.Instance.HasItem(cell.ItemId))
            {
                UnstoreCellChangeEventMessage changeEventMessage = new UnstoreCellChangeEventMessage(cell.CellId, Mathf.RoundToInt(cellCoord.x), Mathf.RoundToInt(cellCoord.z), Mathf.RoundToInt(cellRotation), cell.ItemId);
                ChangeEventController.Instance.AddChangeEvent(changeEventMessage);

                BoardStorageManager.Instance.UnstoreItem(cell.ItemId);
            }
            else
            {
                AddCellChangeEventMessage changeEventMessage = new AddCellChangeEventMessage(cell.CellId, Mathf.RoundToInt(cellCoord.x), Mathf.RoundToInt(cellCoord.z), Mathf.RoundToInt(cellRotation), cell.ItemId);
                ChangeEventController.Instance.AddChangeEvent(changeEventMessage);
                ICellBoardItem cellBoardItem = ItemFactory.LoadById<ICellBoardItem>(cell.ItemId);
                itemCashCost = cellBoardItem.CashCost;
                PurchaseCell(cellBoardItem);
                Model.AddPurchasedItem(cell.ItemId);
                itemWasPurchased = true;
            }

            // The item is refreshed before listeners learn that the cell was added.
            cell.RefreshCellItem(false);

            OnCellAddedToBoard.Invoke(cell);
            // A gain is reported only for purchases whose cell is not under construction, and
            // spending only for a positive cash cost.
            if (itemWasPurchased && !cell.IsUnderConstruction())
            {
                EventManager.Broadcast(new GainItemEvent(cell.ItemId, 1));
            }

            if (itemCashCost > 0)
            {
                EventManager.Broadcast(new SpendCoinsOnItemQuestEvent(itemCashCost, cell.ItemId));
            }
            EventManager.Broadcast(new PlaceItemEvent(cell.ItemId));
            EventManager.Broadcast(new ItemAddedOrRemovedFromBoardEvent(cell.ItemId));
            return true;
        }

        public void RemoveCell(Cell cell)
        {
            // The removal event is built before the model drops the cell and broadcast after; this
            // method does not destroy the GameObject.
            Grid.ObjectRemovedFromGrid(cell);
            OnCellRemovedFromBoard.Invoke(cell);
            var itemRemoveEvent = new ItemAddedOrRemovedFromBoardEvent(cell.ItemId);
            Model.RemoveCell(cell.CellId);
            EventManager.Broadcast(itemRemoveEvent);
        }

        public bool SellCellFromStorage(Cell cell)
        {
            if (!cell.CanSellCellFromStorage())
            {
                return false;
            }

            ICellBoardItem cellItem = ItemFactory.LoadById<ICellBoardItem>(cell.ItemId);
            // Coins are credited and the item taken out of storage before the cell is removed from
            // the grid and model.
            CurrencyManager.Instance.AddCurrency(cellItem.SellingPrice, CurrencyType.Coins);
            SellItemFromStorageChangeEventMessage changeEventMessage = new SellItemFromStorageChangeEventMessage(cell.ItemId);
            ChangeEventController.Instance.AddChangeEvent(changeEventMessage);
            BoardStorageManager.Instance.UnstoreItem(cell.ItemId);

            RemoveCell(cell);
            return true;
        }

        #region IBoardPositions
        public IntVector2 GetBoardPoint(Vector3 position)
        {
            // Rounds x and z to ints; Mathf.RoundToInt sends halves to the even neighbour, so
            // (2.5, 0, -1.6) gives (2, -2).
            return IntVector2.Of(Mathf.RoundToInt(position.x), Mathf.RoundToInt(position.z));
        }

        public Vector3 GetBoardLookatPosition(Camera camera)
        {
            // The first hit in the returned array is snapped to a board point at height 0; with no
            // hit, the board center is used.
            RaycastHit[] hits = Physics.RaycastAll(camera.transform.position, camera.transform.forward);
            if (!hits.IsEmpty())
            {
                RaycastHit hit = hits.GetFirst();
                IntVector2 blockPoint = GetBoardPoint(hit.point);
                return new Vector3(blockPoint.x, 0f, blockPoint.y);
            }
            else
            {
                return BoardCenter;
            }
        }
        #endregion
    }
}
