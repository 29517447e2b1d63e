/*
 * Drives a board cell's construction visuals through an Animator state machine, backed by a
 * building model that supplies timing and fertilize data. On Awake it loads the model for the
 * cell's id, gives the object its own copy of the named animator controller from Resources, and
 * hands itself to every CellBuildingStateMachineBehaviour on that controller so animator states
 * can call back into it. Once the cell's item has loaded, either at once or through the
 * CellItemLoaded event, it sets the building or finished flag and then raises BuildingLoadDone.
 * Subclasses hook in through the virtual Handle and Setup methods, the model loader and the
 * controller name.
 */
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.CellBoard {
  [RequireComponent(typeof(Belsavel.InputHandling.TappableObject))]
  [RequireComponent(typeof(Cell))]
  public class CellBuildingBehaviour : MonoBehaviour
  {
    protected Cell             _cell;
    protected ICellBuildingModel _cellBuildingModel;
    
    [SerializeField]
    protected Animator           _animator;
    
    void Awake()
    {
      // The Cell has to be fetched first because its CellId is the key for the model lookup.
      _cell = gameObject.GetRequiredComponent<Cell>();
      ulong cellId       = _cell.CellId;      
      _cellBuildingModel   = LoadBuildingModel(cellId);
      
      _animator                  = gameObject.GetOrAddComponent<Animator>();
      // Instantiate copies the loaded controller, so parameter changes on this object's animator
      // do not touch the shared asset.
      _animator.runtimeAnimatorController = Instantiate(Resources.Load<RuntimeAnimatorController>(AnimatorControllerName));

      // These behaviour instances belong to the controller copy, so each cell's states point back
      // at their own building.
      CellBuildingStateMachineBehaviour[] stateMachineBehaviors = _animator.GetBehaviours<CellBuildingStateMachineBehaviour>();
      foreach (CellBuildingStateMachineBehaviour behavior in stateMachineBehaviors) {
        behavior.BuildingBehaviour = this;        
      }
      
      // HandleAwake runs after the animator is wired and before the item-loaded path, so subclass
      // setup can rely on _animator.
      HandleAwake();
      // While a load request is in flight the handler waits for the event; otherwise it runs now,
      // so the animator flags are set during Awake.
      if (_cell.item.IsLoadingItem)
      {
        _cell.item.CellItemLoaded += OnCellItemLoaded;
      }
      else
      {
        OnCellItemLoaded();
      }
    }
    
    void OnDestroy() 
    {
      _cell.item.CellItemLoaded -= OnCellItemLoaded;  
      HandleOnDestroy();
    }
    
    protected virtual void HandleAwake()
    {}
    
    protected virtual void HandleOnDestroy()
    {}    

    protected virtual void OnCellItemLoaded()
    {
      // Unsubscribing here keeps later CellItemLoaded raises from setting the state again.
      _cell.item.CellItemLoaded -= OnCellItemLoaded;  
      
      // With CellBuildingModel, IsBuilding means TimeLeft > 0: for MatureTime 1000 and now 900 the
      // building state is set, and at now 1000 the timer is finished at once.
      if(CellBuildingModel.IsBuilding)
      {
        SetupBuildingState();     
      }
      else
      {
        FinishBuildingTimer();
      }
      
      _animator.SetBool("BuildingLoadDone", true);
    }
    
    public ICellBuildingModel CellBuildingModel
    {
      get {return _cellBuildingModel;}
    }
    
    public string BuildingItemName
    {
      get { return CellBuildingModel.BuildingItemName; }
    }
    
    public string BuildingItemImageName
    {
      get { return CellBuildingModel.BuildingItemImageName; }
    }
    
    public long MatureTime
    {
      get { return CellBuildingModel.MatureTime; }
    }

    public long BuildStartTime
    {
      get { return CellBuildingModel.BuildStartTime; }
    }
    
    public long TimeLeft
    {
      get { return CellBuildingModel.TimeLeft; }
    }
    
    public long Maturity
    {
      get {return CellBuildingModel.Maturity; }
    }
    
    public long TimeElapsed
    {
      get { return CellBuildingModel.TimeElapsed; }
    }
    
    public int FertilizeCost
    {
      get { return CellBuildingModel.FertilizeCost ;}
    }
    
    /// <summary>
    /// On failure nothing changes; on success the model has already moved the maturity time to now,
    /// and the animator is switched to finished and the cell is finalized.
    /// </summary>
    public bool FertilizeBuilding()
    {
      bool success = CellBuildingModel.FertilizeBuilding();
      if(!success)
      {
        return false;
      }
      
      FinishBuildingTimer();
      return true;
    }
    
    public int FertilizeCurrencyMissing 
    {
      get { return CellBuildingModel.FertilizeCurrencyMissing; }
    }
    
    public virtual void FinishBuildingTimer()
    {
      SetupFinishBuildingState();
      FinalizeBuilding();
    }
    
    protected virtual CellBuildingModel LoadBuildingModel(ulong cellId)
    {
      return new CellBuildingModel(cellId);
    }

    protected virtual string AnimatorControllerName {get {return "CellBuildingStateMachine";}}

    protected virtual void SetupBuildingState()
    {
      _animator.SetBool("BuildingTimerFinished", false);
    }
        
    protected virtual void SetupFinishBuildingState()
    {
      _animator.SetBool("BuildingTimerFinished", true);
    }
    
    /// <summary>
    /// Refreshes the cell item, passing false, and then tells the cell that building is done.
    /// </summary>
    protected void FinalizeBuilding()
    {
      _cell.RefreshCellItem(false);
      _cell.FinalizeBuilding();
    }

    /// <summary>
    /// Removes the AnimatorStateMachineAdapter and then the Animator; _animator still holds the
    /// removed component afterwards.
    /// </summary>
    protected void CleanupStateMachine()
    {
      gameObject.RemoveComponent<Belsavel.UI.AnimatorStateMachineAdapter>();
      gameObject.RemoveComponent<Animator>();
    }

    public int ItemId
    {
      get { return _cell.ItemId; }
    }
  }
}
