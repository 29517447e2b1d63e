/*
 * Tracks the storage cells on the board, grouped by storage type, and answers capacity queries
 * from them, treating storage type 0 as unlimited. It also exposes the user's stored items from
 * the shared board model.
 */
using Belsavel.Core;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace Belsavel.CellBoard
{
public class BoardStorageDataSource
{
  public const int kInfiniteStorageType = 0;

  public BoardStorageDataSource()
  {
    _storageCellsOnBoard = new Dictionary<int, HashSet<StorageCellBehaviour>>();
  }

  /// <summary>
  /// Returns 1000000 for type 0 and 0 for a type with no cell on the board. Otherwise it returns
  /// the capacity of one cell of that type.
  /// </summary>
  public virtual int GetCapacityForStorageType(int storageType)
  {
    if( HasUnlimitedCapacityForStorageType(storageType) )
    {
      return 1000000;
    }

    var cell = GetAnyCellWithStorageType( storageType );
    if( cell == null )
    {
      return 0;
    }

    return cell.GetCapacity();
  }

  public bool HasUnlimitedCapacityForStorageType(int storageType)
  {
    return storageType == kInfiniteStorageType;
  }

  /// <summary>
  /// Enumerable.First throws if no cells are registered. Which cell comes back depends on the set's
  /// ordering.
  /// </summary>
  public StorageCellBehaviour GetFirstStorageCellOnBoard()
  {
    var firstKey = _storageCellsOnBoard.Keys.First();
    return _storageCellsOnBoard[firstKey].First();
  }

  public StorageCellBehaviour GetAnyCellWithStorageType(int storageType)
  {
    if (!_storageCellsOnBoard.ContainsKey(storageType)){
      return null;
    }
    return _storageCellsOnBoard[storageType].First();
  }

  public void Clear()
  {
    _storageCellsOnBoard.Clear();
  }

  public void AddStorageCell(StorageCellBehaviour storageCell)
  {
    if( !_storageCellsOnBoard.ContainsKey( storageCell.StorageType ) )
    {
      _storageCellsOnBoard[storageCell.StorageType] = new HashSet<StorageCellBehaviour>();
    }

    // Adding the same cell twice leaves a single entry, because each type holds a set.
    _storageCellsOnBoard[storageCell.StorageType].Add( storageCell );
  }

  public void RemoveStorageCell(StorageCellBehaviour storageCell)
  {
    var storageType = storageCell.StorageType;

    if( !_storageCellsOnBoard.ContainsKey( storageType ) )
    {
      return;
    }

    _storageCellsOnBoard[storageType].Remove( storageCell );
    // Empty types are dropped, so a present key always means at least one cell.
    // GetAnyCellWithStorageType relies on this.
    if( _storageCellsOnBoard[storageType].Count == 0 )
    {
      _storageCellsOnBoard.Remove( storageType );
    }
  }
  
  private Dictionary<int, HashSet<StorageCellBehaviour>> _storageCellsOnBoard = null;

  /// <summary>
  /// When the model has no user items, each call returns a new empty dictionary, so writes to it
  /// are not kept.
  /// </summary>
  virtual public Dictionary<int, UserItemMessage> StoredUserItems {
    get {
      if (GameContextModel<BoardMessage, SharedBoard>.Instance.UserItems == null)
      {
        return new Dictionary<int, UserItemMessage>();
      }
      return GameContextModel<BoardMessage, SharedBoard>.Instance.UserItems.data;
    }
  }

}

}
