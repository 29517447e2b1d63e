/*
 * Reads a cell's building data from the shared board message and the item definitions, and derives
 * timing and fertilize cost from them. The stored startTime is the moment the build matures, so
 * build start, elapsed and remaining times all come from it, the item's BuildMaturity and
 * TimeUtils.Now. Fertilizing checks the STARS balance, spends the prorated cost, queues a change
 * event and then sets the maturity time to now, which makes IsBuilding false.
 */
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using Belsavel.Currency;
using Belsavel.Items;

namespace Belsavel.CellBoard
{
  public class CellBuildingModel : ICellBuildingModel 
  {
    protected ICellMessage     _cellMessage;
    protected ICellBoardItem _cellboardItem;
    protected IItem            _item;

    public CellBuildingModel(ulong cellId)
    {
      // Both item views below are loaded with the same item id from this cell message.
      _cellMessage = GameContextModel<BoardMessage, SharedBoard>.Instance.GetCellById(cellId);
      _cellboardItem = ItemFactory.LoadById<ICellBoardItem>(_cellMessage.BaseCell.itemId);
      _item        = ItemFactory.LoadById<IItem>(_cellMessage.BaseCell.itemId);
    }

    public ICellMessage CellMessage
    {
      get {return _cellMessage;}
    }

    public ICellBoardItem CellBoardItem
    {
      get { return _cellboardItem; }
    }

    public string BuildingItemName
    {
      get { return _item.Name; }
    }
    
    public string BuildingItemImageName
    {
      get { return CellBoardItem.Thumbnail; }
    }
    
    public long MatureTime
    {
      // startTime holds the maturity moment: for startTime 5000 and BuildMaturity 600,
      // BuildStartTime is 4400, and at Now 4700 both TimeElapsed and TimeLeft are 300.
      get { return CellMessage.BaseCell.startTime; }
    }

    public long BuildStartTime
    {
      get { return MatureTime - Maturity; }
    }
    
    public long TimeLeft
    {
      get { return MatureTime - TimeUtils.Now; }
    }
    
    public virtual long Maturity
    {
      get {return CellBoardItem.BuildMaturity; }
    }
    
    public long TimeElapsed
    {
      get { return TimeUtils.Now - BuildStartTime; }
    }
    
    public virtual int FertilizeCost
    {
      get { 
        int fertilizeCost = CellBoardItem.BuildFertilizeCost;
        if(fertilizeCost > 0)
        {
          // Only a positive base cost is prorated; zero or a negative value is returned unchanged.
          // Maturity and TimeLeft are cast from long to int here.
          fertilizeCost = CurrencyConverterFactory.GetConverter().ProratedFertilizeCost((int)Maturity, fertilizeCost, (int)TimeLeft, 1);          
        }
        
        return fertilizeCost;
      }      
    }

    public bool IsBuilding
    {
      get { return (TimeLeft > 0); }
    }
    
    public int FertilizeCurrencyMissing
    {
      get {
        return CurrencyManager.Instance.CurrencyMissing(FertilizeCost, CurrencyType.STARS);
      }
    }

    /// <summary>
    /// The cost is spent and reported before startTime changes; once startTime is now, TimeLeft is
    /// 0 and FertilizeCost would prorate to a different value.
    /// </summary>
    public virtual bool FertilizeBuilding()
    {
      bool canFertilize = CanFertilizeBuilding();
      if(!canFertilize)
      {
        return false;
      }
      
      CurrencyManager.Instance.SpendCurrency(FertilizeCost, CurrencyType.STARS);
      SendFertilizeChangeEvent();
      
      // With the maturity time set to now, TimeLeft becomes 0, so IsBuilding turns false.
      CellMessage.BaseCell.startTime = TimeUtils.Now;      
      return true;
    }
    
    protected virtual bool CanFertilizeBuilding()
    {
      if(!CurrencyManager.Instance.CheckIfUserCanAfford(FertilizeCost, CurrencyType.STARS))
      {
        return false;
      }
      
      return true;    
    }
    
    protected void SendFertilizeChangeEvent()
    {
      FertilizeBuildingChangeEventMessage message = new FertilizeBuildingChangeEventMessage(CellMessage.BaseCell.cellId, FertilizeCost);
      ChangeEventController.Instance.AddChangeEvent(message);
    }
  }
}
