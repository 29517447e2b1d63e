/*
 * Builds the visible ground of the board from the shared model's ground blocks, spawning one tile
 * object per grid cell through an ItemInstantiator and reporting load progress to listeners.
 * ReloadData rebuilds everything and resets the tile counters, while the expansion-added handler
 * spawns only the blocks of the new expansion. Each spawned GroundBlock gets this object as its
 * listener. Tile switches and storage requests therefore come back through GroundTileSwitched and
 * StoredGroundBlock, which spend or unstore the item and write the new tile id into the model.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Belsavel.Items;
using Belsavel.Core;
using Belsavel.Core.Initialization;
using Belsavel.Core.ChangeEvents;
using Belsavel.Events;
using Belsavel.GameModes;

namespace Belsavel.CellBoard
{
  public class BoardGround : BoardFeature, IGroundDataSource, IGroundListener, IProgressNotifier
  {
    public SharedBoard Model { get { return GameContextModel<BoardMessage, SharedBoard>.Instance; } }

    private GameObject _view;
    /// <summary>
    /// Holds one parent object per expansion id. Instantiating another block with the same id
    /// destroys and replaces the stored one, so only the most recent block per id is kept.
    /// </summary>
    private Dictionary<int, GameObject> _expansionBlocks = new Dictionary<int, GameObject>();

    private int _numTilesToLoad = 0;
    private int _numLoadedTiles = 0;

    public float Progress { get { return TileLoadProgress; } }
    /// <summary>
    /// Gives the fraction of expected tiles that have loaded, or 1 when none are expected. Example:
    /// blocks of 4x3 and 2x2 tiles give 16 expected tiles, and after 8 callbacks this reads 0.5.
    /// </summary>
    private float TileLoadProgress
    {
      get
      {
        if (_numTilesToLoad == 0)
        {
          return 1f;
        }
        else
        {
          return (float)_numLoadedTiles / (float)_numTilesToLoad;
        }
      }
    }


    #region Lifecycle methods

    protected override void HandleAwake()
    {
      base.HandleAwake();
      BoardExpansionFeatureModel.OnExpansionAdded += HandleOnExpansionAdded;
    }

    protected override void HandleOnDestroy()
    {
      base.HandleOnDestroy();
      BoardExpansionFeatureModel.OnExpansionAdded -= HandleOnExpansionAdded;
    }

    /// <summary>
    /// Spawns only the model blocks tagged with the new expansion id. The load counters are not
    /// reset here.
    /// </summary>
    private void HandleOnExpansionAdded(int expansionId)
    {
      foreach (GroundBlockMessage groundBlock in Model.Ground.groundBlocks)
      {
        if (groundBlock.expansionId == expansionId)
        {
          InstantiateGroundBlock(groundBlock);
        }
      }
    }

    /// <summary>
    /// Destroys the previous ground root and stops its coroutines before rebuilding. It totals
    /// every block's tile count before spawning any block, so the expected count is complete before
    /// the first load callback compares against it.
    /// </summary>
    protected override void ReloadData()
    {
      if (_view != null)
      {
        GameObject.Destroy(_view);
        StopAllCoroutines();
      }
      // Instantiate Grass Block
      _view = this.transform.AddChild( "Ground" );
      _view.transform.parent = this.transform;
      _view.transform.localPosition = new Vector3(0, 0.01f, 0);

      _numTilesToLoad = 0;
      _numLoadedTiles = 0;

      foreach( GroundBlockMessage groundBlock in Model.Ground.groundBlocks )
      {
        _numTilesToLoad += groundBlock.GetNumTilesX() * groundBlock.GetNumTilesZ();
      }

      foreach( GroundBlockMessage groundBlock in Model.Ground.groundBlocks )
      {
        InstantiateGroundBlock(groundBlock);
      }
    }

    /// <summary>
    /// Blocks that are not expansions are always shown. An expansion block is shown only once the
    /// user's expansion with that id reports complete.
    /// </summary>
    bool CanInstantiateGroundBlock(GroundBlockMessage groundBlock)
    {
      if (!groundBlock.IsExpansion())
      {
        return true;
      }

      var expansion = Model.UserExpansion(groundBlock.expansionId);

      return expansion.IsComplete();
    }

    private void InstantiateGroundBlock(GroundBlockMessage groundBlock)
    {
      // Hidden tiles still count as loaded, so the progress ratio can reach 1.
      if (!CanInstantiateGroundBlock(groundBlock))
      {
        _numLoadedTiles += groundBlock.GetNumTilesX() * groundBlock.GetNumTilesZ();
        return;
      }

      if (_expansionBlocks.ContainsKey(groundBlock.expansionId))
      {
        GameObject oldExpansion = _expansionBlocks[groundBlock.expansionId];
        // Unity objects destroyed along with an earlier ground root compare equal to null here, so
        // only parents that are still live get destroyed.
        if (oldExpansion != null)
        {
          GameObject.Destroy(oldExpansion);
        }
        _expansionBlocks.Remove(groundBlock.expansionId);
      }

      GameObject groundBlockObject = new GameObject(string.Format("GroundBlock w:{0} h:{1} exp:{2}",
                                                                  groundBlock.width, groundBlock.height,
                                                                  groundBlock.expansionId));
      groundBlockObject.transform.parent = _view.transform;
      groundBlockObject.transform.localPosition = groundBlock.GetPosition();

      var itemInstantiator = groundBlockObject.AddComponent<ItemInstantiator>();
      _expansionBlocks[groundBlock.expansionId] = groundBlockObject;

      for( int x = 0; x < groundBlock.GetNumTilesX(); ++x )
      {
        for( int z = 0; z < groundBlock.GetNumTilesZ(); ++z )
        {
          var tileId = groundBlock.GetTileId( x, z );
          // Tile x goes on local z and tile z on local x, and the grid coordinates below swap the
          // block position's axes the same way. Example: for a block at (10,0,4), tile x=1 z=2
          // sits at local (2,0,1) with GridX 5 and GridZ 12.
          var position = new Vector3( z, 0, x );

          var gridX = x + Mathf.RoundToInt( groundBlock.GetPosition().z );
          var gridZ = z + Mathf.RoundToInt( groundBlock.GetPosition().x );

          // The callback may run later. It captures position, grid values and tileId, which are
          // declared inside the loop, so each tile keeps its own values.
          itemInstantiator.InstantiateItem( tileId, delegate( GameObject newObject ) {
            newObject.transform.localPosition = position;

            var groundBlockComponent = newObject.GetComponent<GroundBlock>();
            if (groundBlockComponent == null) {
              // Objects without a GroundBlock component are discarded, but they are still counted
              // as loaded below.
              GameObject.Destroy(newObject);
            } else {
              groundBlockComponent.name = string.Format("Ground w:{0} h:{1} exp:{2}",
                                                        gridX, gridZ,
                                                        groundBlock.expansionId);
              groundBlockComponent.GridX = gridX;
              groundBlockComponent.GridZ = gridZ;
              groundBlockComponent.InitWithListenerAndExpansionId( tileId, this, this, groundBlock.expansionId );
            }

            // Update load counter states
            ++_numLoadedTiles;
            _progressUpdated(this);
            // Mark load complete
            if (_numLoadedTiles == _numTilesToLoad)
            {
              _progressComplete(this);
            }
          });
        }
      }
    }

    #endregion

    /// <summary>
    /// Applies the tile chosen in ground edit mode to the given block. A stored copy is used first,
    /// otherwise the item is bought. If it cannot be bought, the method returns before any change
    /// event or model update.
    /// </summary>
    public void GroundTileSwitched(GroundBlock block)
    {
      var currentModeTileId = GroundEditMode.tileId;
      PlaceGroundTileChangeEventMessage changeEvent = new PlaceGroundTileChangeEventMessage( currentModeTileId, block.GridX, block.GridZ);

      var item = ItemFactory.LoadById<ICellBoardItem>(currentModeTileId);

      if ( BoardStorageManager.Instance.HasItem(currentModeTileId) )
      {
        BoardStorageManager.Instance.UnstoreItem( currentModeTileId );
      }else{
        if( !item.CanPurchase() )
        {
          return;
        }

        item.Purchase();
          EventManager.Broadcast( new GainItemEvent( currentModeTileId, 1 ) );
      }

      Singleton<ChangeEventController>.Instance.AddChangeEvent( changeEvent );

      // Writes the new tile id into the first model block with the block's expansion id, passing Z
      // before X.
      foreach (var block1 in Model.Ground.groundBlocks) {
        if (block1.expansionId == block.ExpansionId) {
          block1.SetTileId(block.Z, block.X, currentModeTileId);
          break;
        }
      }

      EventManager.Broadcast( new PlaceItemEvent( currentModeTileId ) );
    }

    public void StoredGroundBlock(GroundBlock block)
    {
      BoardStorageManager.Instance.StoreBoardItem(block.TileID);
      block.DestroyBlock();
    }

    /// <summary>
    /// Rejects an invalid item, a tile equal to the current one, and a tile that is neither in
    /// storage nor purchasable.
    /// </summary>
    public bool CanSwitchGroundTile(int tileId, int originalTileId)
    {
      var newItem = ItemFactory.LoadById<ICellBoardItem>(tileId);
      if( !newItem.IsValid() )
      {
        return false;
      }

      if( tileId == originalTileId )
      {
        return false;
      }

      if ( !BoardStorageManager.Instance.HasItem(tileId) && !newItem.CanPurchase() )
      {
        return false;
      }

      return true;
    }

    public ItemInstantiator GetItemInstantiator()
    {
      return gameObject.GetOrAddComponent<ItemInstantiator>();
    }

    // IProgressNotifier
    private event Action<IProgressNotifier> _progressUpdated = delegate{};
    public event Action<IProgressNotifier> ProgressUpdatedEvent
    {
      add { _progressUpdated += value; }
      remove { _progressUpdated -= value; }
    }
    // IProgressNotifier
    private event Action<IProgressNotifier> _progressComplete = delegate{};
    public event Action<IProgressNotifier> ProgressCompleteEvent
    {
      add { _progressComplete += value; }
      remove { _progressComplete -= value; }
    }


  }

}
