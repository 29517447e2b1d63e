using UnityEngine;
using Belsavel.Items;
using Belsavel.Core;
using Belsavel.CellBoard;
using Belsavel.Game.Items;
using Belsavel.Game.Trade;

namespace Belsavel.Game
{
  /// <summary>
  /// Computes a trading cell's state on demand from the item data, user info and side shop, re-read
  /// on each access.
  /// </summary>
  public class TradingCellModel
  {
    public TradingCellModel( int itemId )
    {
      ItemId = itemId;
    }
    
    public int ItemId { get; private set; }
    public int RequiredCityHallLevel { get { return ItemFactory.LoadById<IAppItem>( ItemId ).RequiredCityHallLevel; } }
    /// <summary>
    /// A City Hall level of 3 against a required 5 means locked; at 5 or above it is unlocked.
    /// </summary>
    public bool IsLocked { get { return AppUserInfo.Instance.CityHallLevel < RequiredCityHallLevel; } }
    public bool IsReadyToCollect { get { return UserSideShop.Instance.HasSaleItemsReadyToCollect(); } }
  }
}
