using System;
using UnityEngine;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.CellBoard.Utils;
using Belsavel.Core.Initialization;
using Belsavel.Game.ChangeEvents;
using Belsavel.Events;
using Belsavel.GameModes;
using Belsavel.Items;
using Belsavel.TutorialGraph;

namespace Belsavel.CellBoard
{
	public class BoardWallFeature : BoardFeature, IWallDataSource, IWallDecoDataSource, IWallListener, IProgressNotifier,
		IEventListener<InstantiateWallDecoItemEvent>, IEventListener<EnterWallEditModeEvent>
	{
		private const string kFeatureName = "BoardWallFeature";
		
		private const int X_INDEX = 0;
		private const int Z_INDEX = 1;

		public WallDecoGrid wallDecoGrid;

		public GameObject wallDecoPrefab;

		private GameObject _view;

		// Walls are in a two dimensional area with the starting corner at 0,0
		// _walls[X_INDEX][i] is the wall at x = i along the z = 0 edge; _walls[Z_INDEX][i] the
		// wall at z = i along the x = 0 edge
		private WallBlock[][] _walls = new WallBlock[2][];
		private int _numWallTilesToLoad;
		private int _numLoadedWallTiles;
		
		/// <summary>
		/// Retrieves the shared board.
		/// </summary>
		/// <value>The shared board.</value>
		public SharedBoard Model
		{
			get
			{
				return SharedBoard.Instance;
			}
		}

		public event Action<IProgressNotifier> ProgressUpdatedEvent = _ => { };
		
		public event Action<IProgressNotifier> ProgressCompleteEvent = _ => { };

		private float WallTileLoadProgress
		{
			get
			{
				// If we have no tiles to load, then we've loaded all of them already; report 100%
				if (_numWallTilesToLoad == 0)
				{
					return 1f;
				}

				return (float) _numLoadedWallTiles / _numWallTilesToLoad;
			}
		}
		public float Progress
		{
			get { return WallTileLoadProgress; }
		}

		#region Feature

		protected override void HandleAwake()
		{
			if (wallDecoGrid == null)
			{
				wallDecoGrid = this.GetOrAddComponent<WallDecoGrid>();
			}
			AttachToEvents();
		}
		
		private void SetupGrid()
		{
			wallDecoGrid.SetupWithBoundingRect(Model.BoundingRect);
		}

		protected override void HandleOnDestroy()
		{
			DetachFromEvents();
		}

		private void HandleOnExpansionAdded(int expansionId)
		{
			ReloadData();
		}
		
		#endregion

		#region Events
		
		public static event Action<IEditableGridItem> OnWallDecoAddedToBoard = _ => { };
		public static event Action<IEditableGridItem> OnWallDecoRemovedFromBoard = _ => { };

		public void AttachToEvents()
		{
			BoardExpansionFeatureModel.OnExpansionAdded += HandleOnExpansionAdded;
			WallDecoEventManager.OnWallDecoDragEnded += HandleOnWallDecoDragEnded;
			EventManager.AttachListener<InstantiateWallDecoItemEvent>(this);
			EventManager.AttachListener<EnterWallEditModeEvent>(this);
		}

		public void OnEventReceived(InstantiateWallDecoItemEvent evt)
		{
			InstantiateWallDecoItem(transform, evt.ItemId, evt.CreationCallback);
		}
		
		public void OnEventReceived(EnterWallEditModeEvent evt)
		{
			EnterWallEditMode(evt.ItemId);
		}

		/// <summary>
		/// Letting go of a hung decoration commits the wall it was dropped at; a new one is added
		/// there, or dropped where it does not fit.
		/// </summary>
		private void HandleOnWallDecoDragEnded(IEditableGridItem item, Vector3 position)
		{
			WallDecoBlock deco = item as WallDecoBlock;
			if (deco == null)
			{
				return;
			}
			if (deco.IsPlacedInWorld())
			{
				deco.CommitPosition();
			}
			else if (!deco.AddItem())
			{
				deco.RemoveItem();
			}
		}

		public void DetachFromEvents()
		{
			BoardExpansionFeatureModel.OnExpansionAdded -= HandleOnExpansionAdded;
			WallDecoEventManager.OnWallDecoDragEnded -= HandleOnWallDecoDragEnded;
			EventManager.DetachListener<InstantiateWallDecoItemEvent>(this);
			EventManager.DetachListener<EnterWallEditModeEvent>(this);
		}

		#endregion
		
		#region IWallDecoDataSource

		private void InstantiateWallDecoItem(Transform parent, int itemId, Action<WallDecoBlock> creationCallback)
		{
			GameObject wrapperObject = Instantiate(wallDecoPrefab);
			wrapperObject.transform.parent = parent;
			
			ItemInstantiator itemInstantiator = wrapperObject.AddComponent<ItemInstantiator>();

			itemInstantiator.InstantiateItem(itemId, decorObject =>
			{
				WallDecoBlock wallDecoBlock = wrapperObject.GetOrAddComponent<WallDecoBlock>();
			
				WallDecorationMessage wallDecorationMessage = new WallDecorationMessage();
				wallDecorationMessage.itemId = itemId;
						
				wallDecoBlock.InitWithData(itemId, wallDecorationMessage, this);
			
				Collider decorCollider = decorObject.GetComponent<BoxCollider>();
				// The prefab's box collider is turned off so it does not catch input meant for the
				// wall deco block.
				if (decorCollider != null)
				{
					decorCollider.enabled = false;
				}
			
				// Callers rely on this firing only after the item has loaded and the block is
				// initialised.
				creationCallback(wallDecoBlock);
			});
		}
		
		#endregion
		
		#region WallDecoFactory

		public void EnterWallEditMode(int itemId)
		{
			WallEditMode.tileId = itemId;
			var behaviours = GetComponents<IGameModeListener<WallEditMode>>();

			GameModeManager.Instance.EnableGameMode<WallEditMode>(behaviours);
		}
		
		#endregion
		
		#region BoardFeature

		protected override void ReloadData()
		{
			// Pending loads from the previous view run on the ItemInstantiator on _view, so they go
			// with _view when it is destroyed and their callbacks do not write into the rebuilt
			// arrays.
			if (_view != null)
			{
				Destroy(_view);
				StopAllCoroutines();
			}

			// The grid is rebuilt from the current bounding rect before the wall arrays are
			// resized to match it.
			SetupGrid();

			_view = transform.AddChild("Walls");
			_view.transform.parent = transform;
			_view.transform.localPosition = Vector3.zero;

			ItemInstantiator itemInstantiator = _view.AddComponent<ItemInstantiator>();

			int xWallCount = Mathf.RoundToInt(Model.BoundingRect.width);
			int zWallCount = Mathf.RoundToInt(Model.BoundingRect.height);
			_walls[X_INDEX] = new WallBlock[xWallCount];
			_walls[Z_INDEX] = new WallBlock[zWallCount];

			// One tile is expected per slot along each edge, e.g. a 10 by 8 rect expects 18 loads
			// before completion fires.
			_numWallTilesToLoad = xWallCount + zWallCount;
			_numLoadedWallTiles = 0;

			foreach (var wallMessage in Model.Walls.walls)
			{
				// Walls past the current bounding rect are skipped, but they still count toward
				// _numWallTilesToLoad, so ProgressCompleteEvent only fires if every expected tile
				// reports in.
				if (wallMessage.RoundedClientX >= xWallCount || wallMessage.RoundedClientZ >= zWallCount)
				{
					continue;
				}

				var position = wallMessage.Position;
				var rotation = Quaternion.Euler(0, wallMessage.rotation, 0);
				var decoration = wallMessage.decoration;

				// The item id is read now, for the load callback that runs after this loop.
				var wallItemId = wallMessage.itemId;
				itemInstantiator.InstantiateItem(wallMessage.itemId, wallObject =>
				{
					WallBlock block = wallObject.GetComponent<WallBlock>();
					// Items without a WallBlock are discarded but still counted as loaded so
					// progress can reach 100%.
					if (block == null)
					{
						Destroy(wallObject);
						WallTileFinishedLoading();
						return;
					}

					int rotationIndex = GetIndexForRotation(rotation.eulerAngles.y);
					// A wall lying along x has ClientX above zero and is indexed by it; otherwise
					// ClientZ is the index, so the corner wall at 0,0 lands in slot 0.
					int startingCoordIndex = Mathf.RoundToInt(wallMessage.ClientX > 0 ? wallMessage.ClientX : wallMessage.ClientZ);
					
					block.InitWithData(wallMessage, position, rotation, wallItemId, this, this, this);
					_walls[rotationIndex][startingCoordIndex] = block;

					if (decoration != null)
					{
						InstantiateWallDecoItem(_view.transform, decoration.itemId, decoBlock =>
						{
							block.AddDecoration(decoBlock);
							wallDecoGrid.ObjectPlacedOnGrid(decoBlock);
							
							// A tile with a decoration counts as loaded only once its decoration
							// exists, not when the wall itself appears.
							WallTileFinishedLoading();
						});
					}
					else
					{
						WallTileFinishedLoading();
					}
				});
			}
		}

		private void WallTileFinishedLoading()
		{
			_numLoadedWallTiles++;
			ProgressUpdatedEvent(this);

			// we might've finished
			if (_numLoadedWallTiles == _numWallTilesToLoad)
			{
				ProgressCompleteEvent(this);
			}
		}
		#endregion
		
		#region IWallDataSource

		private int GetIndexForRotation(float rotation)
		{
			int rotationIndex;
			if (Mathf.RoundToInt(rotation) == 0)
			{
				rotationIndex = X_INDEX;
			}
			else
			{
				rotationIndex = Z_INDEX;
			}
			return rotationIndex;
		}

		/// <summary>
		/// Just get the wall. Used for tile placement.
		/// </summary>
		public WallBlock GetWallWithCoordinates(Vector3 pos, Quaternion rotation)
		{
			return GetWallWithCoordinates(pos.x, pos.z, rotation);
		}
		
		/// <summary>
		/// Just get the wall. Used for tile placement.
		/// </summary>
		public WallBlock GetWallWithCoordinates(IntVector2 gridPosition, Quaternion rotation)
		{
			return GetWallWithCoordinates(gridPosition.x, gridPosition.y, rotation);
		}
		
		public WallBlock GetWallWithCoordinates(float x, float z, Quaternion rotation)
		{
			IntVector2?  indexes = GetWallIndexesWithCoordinates(x, z, rotation);

			if (!indexes.HasValue)
			{
				return null;
			}
			
			return _walls[indexes.Value.x][indexes.Value.y];
		}
		
		private IntVector2? GetWallIndexesWithCoordinates(float x, float z, Quaternion rotation)
		{
			int rotationIndex;
			// The larger coordinate picks the array; rotation only breaks a tie, which happens at
			// the 0,0 corner.
			if (x > z)
			{
				rotationIndex = X_INDEX;
			}
			else if (z > x)
			{
				rotationIndex = Z_INDEX;
			}
			else
			{
				rotationIndex = GetIndexForRotation(rotation.eulerAngles.y);
			}

			// Both coordinates above zero means the position is inside the board rather than on an
			// edge, so no wall is returned.
			if (x > 0 && z > 0)
			{
				return null;
			}

			x = Mathf.Clamp(x, 0, _walls[X_INDEX].Length - 1);
			z = Mathf.Clamp(z, 0, _walls[Z_INDEX].Length - 1);

			// Whichever coordinate is non-zero gives the slot, e.g. (0, 4.2) gives z slot 4.
			int wallIndex = Mathf.RoundToInt(x > 0 ? x : z);
			
			return IntVector2.Of(rotationIndex, wallIndex);
		}
		
		//Need this function for placement validity, since orientation have to match the placement grids.
		public WallBlock GetProjectedWallWithCoordinates(Vector3 pos, Quaternion rotation)
		{
			return GetProjectedWallWithCoordinates(pos.x, pos.z, rotation);
		}
		
		public WallBlock GetProjectedWallWithCoordinates(float x, float z, Quaternion rotation)
		{
			int rotationIndex;
			if (x > z)
			{
				rotationIndex = X_INDEX;
			}
			else if (z > x)
			{
				rotationIndex = Z_INDEX;
			}
			else
			{
				rotationIndex = GetIndexForRotation(rotation.eulerAngles.y);
			}

			// Unlike the lookup above, interior positions are projected onto the larger coordinate
			// and clamped, so a wall is always returned when the array is non-empty.
			int coordinate = Mathf.RoundToInt(x < z ? z : x);
			coordinate = Mathf.Clamp(coordinate, 0, _walls[rotationIndex].Length - 1);
			return _walls[rotationIndex][coordinate];
		}

		#endregion

		#region IWallDecoDataSource again
		
		//should return whether the decoration can be placed on the coordinate with rotation.
		public bool IsWallDecoPlacementValid(IGridObject gridObject)
		{
			return wallDecoGrid.IsObjectPlacementValid(gridObject);
		}
		
		#endregion
		
		#region IWallListener

		public void WallTileSwitched(WallBlock oldBlock, WallBlock newBlock)
		{
			int newTileId = WallEditMode.tileId;
			
			//check storage inventory first
			bool purchase = false;
			ICellBoardItem newTile = ItemFactory.LoadById<ICellBoardItem>(newTileId);
			// Stored copies are used before buying; a tile neither stored nor purchasable aborts
			// the switch with nothing changed.
			if (BoardStorageManager.Instance.HasItem(newTileId))
			{
				//take out from storage first
				BoardStorageManager.Instance.UnstoreItem(newTileId);
			}
			else
			{
				if (!newTile.CanPurchase())
				{
					return;
				}
				purchase = true;
			}

			//the creation of tile change and tutorial event
			PlaceWallTileChangeEventMessage message = new PlaceWallTileChangeEventMessage(
				newTileId, newBlock.transform.localPosition, newBlock.Orientation);
			ChangeEventController.Instance.AddChangeEvent(message);
			
			EventManager.Broadcast(new PlaceItemEvent(newTileId));
			if (purchase)
			{
				newTile.Purchase();
				EventManager.Broadcast(new GainItemEvent(newTileId, 1));
			}

			//need to hang on to the position of the new tile to update the model accordingly
			// anything IntCoord based can be confusing but since they switched tiles we can
			// use the old position and model
			//
			// we still need to update our own 2d matrix
			IntVector2 coords = GetWallIndexesWithCoordinates(oldBlock.transform.position.x, oldBlock.transform.position.z, oldBlock.transform.rotation).Value;
			_walls[coords.x][coords.y] = newBlock;
			
			// add the deco from the old wall block to the new block
			if (oldBlock.decorBlock != null)
			{
				newBlock.AddDecoration(oldBlock.decorBlock);
			}
			
			// put the old block in storage and delete it
			StoreWallBlock(oldBlock);
		}

		private void StoreWallBlock(WallBlock block)
		{
			// The old tile goes back into storage, so a switch always returns the replaced tile to
			// inventory.
			BoardStorageManager.Instance.StoreBoardItem(block.TileId);
			block.DestroyBlock();
		}

		public void WallDecoAdded(IEditableGridItem deco)
		{
			wallDecoGrid.ObjectPlacedOnGrid(deco);
			OnWallDecoAddedToBoard(deco);
		}

		public void WallDecoRemoved(IEditableGridItem deco)
		{
			wallDecoGrid.ObjectRemovedFromGrid(deco);
			OnWallDecoRemovedFromBoard(deco);
		}

		public bool CanSwitchWallTile(int tileId, int originalTileId)
		{
			var tile = ItemFactory.LoadById<ICellBoardItem>(tileId);
			// Validity is checked first so the same-id and storage checks only run for a real
			// item.
			if (!tile.IsValid())
			{
				return false;
			}

			if (tileId == originalTileId)
			{
				return false;
			}
			
			if (!BoardStorageManager.Instance.HasItem(tileId))
			{
				if (!tile.CanPurchase())
				{
					return false;
				}
			}
			return true;
		}

		#endregion

		#region IItemInstantiatorProvider
		
		public ItemInstantiator GetItemInstantiator()
		{
			return gameObject.GetOrAddComponent<ItemInstantiator>();
		}
		
		#endregion
	}
}
