/*
 * Drives a trading cell on the board through an animator state machine loaded from Resources. A
 * TradingCellModel reports whether the cell is locked and whether sale items are ready to collect,
 * and RefreshAnimatorState copies both into animator bools on Awake, on City Hall level changes
 * and on side-shop updates. Every TradingStateMachineBehaviour in that animator gets a
 * back-reference to this component, so states can subscribe to OnTapped and show or hide the CTA.
 * Tap ends are rebroadcast through OnTapped to whichever state handler is subscribed.
 */
using UnityEngine;
using Belsavel.CellBoard;
using System;
using Belsavel.InputHandling;
using Belsavel.Core;
using Belsavel.Items;
using Belsavel.Game.Trade;

namespace Belsavel.Game
{
  [RequireComponent(typeof(Cell))]
  public class TradingCellBehaviour : MonoBehaviour
  {
    const string kAnimatorStateMachineName = "TradingStateMachine";
    const string kLockedParameterName = "Locked";
    const string kIdleStateName = "Idle";
    const string kReadyToCollectParameterName = "ReadyToCollect";
    
    Cell _cell;
    Animator _animator;
    public TradingCellModel _model;
    
    CTATappableBehaviour _cta;

    /// <summary>
    /// The empty delegate lets OnObjectTapEnded raise the event even when no state is subscribed.
    /// </summary>
    public event Action OnTapped = delegate { };

    //Helper function to obtain the first instance of a trading cell object.
    public static TradingCellBehaviour GetDefaultCellBehaviour()
    {
      ICellMessage cellMessage = SharedBoard.Instance.GetCellsWithItemCategory(ItemCategory.Trading, ItemSubCategory.Trading).GetFirst();

      // No trading cell on the shared board, or no Cell for its id, yields null rather than an
      // exception.
      if(cellMessage == null)
      {
        return null;
      }

      Cell cell = Cell.GetCellWithCellId(cellMessage.BaseCell.cellId);

      if(cell == null)
      {
        return null;
      }

      return cell.GetRequiredComponent<TradingCellBehaviour>();
    }
    
    void Awake()
    {
      _cell = gameObject.GetRequiredComponent<Cell>();
      _cell.CellItemLoaded += HandleCellItemLoaded;
      
      AppUserInfo.OnAppUserInfoChanged += HandleAppUserInfoChanged;
      UserSideShop.OnUserSideShopUpdated += RefreshAnimatorState;
      
      _model = new TradingCellModel(_cell.ItemId);
      
      _animator = gameObject.GetOrAddComponent<Animator>();
      // Assigns an instantiated copy of the loaded controller asset to this cell's animator.
      _animator.runtimeAnimatorController = GameObject.Instantiate( Resources.Load<RuntimeAnimatorController>( kAnimatorStateMachineName ) );
      var states = _animator.GetBehaviours<TradingStateMachineBehaviour>();

      // Each state behaviour receives this component before the first refresh, so a state's enter
      // handler can use it.
      foreach( var state in states )
      {
        state.TradingCellBehaviour = this;
      }

      RefreshAnimatorState();
    }

    void OnDestroy()
    {
      _cell.CellItemLoaded -= HandleCellItemLoaded;
      AppUserInfo.OnAppUserInfoChanged -= HandleAppUserInfoChanged;
      UserSideShop.OnUserSideShopUpdated -= RefreshAnimatorState;
    }

    void HandleCellItemLoaded(Cell sender)
    {
      CTA.RefreshContainer();
    }
    
    void HandleAppUserInfoChanged(AppUserInfo.AppUserInfoKeyType keyType)
    {
      // Only City Hall level changes are relevant, since IsLocked compares against that level.
      if( keyType == AppUserInfo.AppUserInfoKeyType.CityHallLevel )
      {
        RefreshAnimatorState();
      }
    }
    
    void RefreshAnimatorState()
    {
      _animator.SetBool( kLockedParameterName, _model.IsLocked );
      _animator.SetBool( kReadyToCollectParameterName, _model.IsReadyToCollect );
    }
    
    public int ItemId 
    { 
      get
      { 
        return _model.ItemId;
      }
    }
    
    CTATappableBehaviour CTA
    {
      get
      {
        // Created or fetched lazily on first access and cached.
        return _cta ?? ( _cta = this.GetOrAddComponent<CTATappableBehaviour>() );
      }
    }
    
    public Transform CTATransform
    {
      get
      {
        // Reads the field, not the CTA property, so it is null until something has accessed CTA
        // once.
        return _cta.CTATransform;
      }
    }
    
    public void ShowCTA( string stateName )
    {
      CTA.ShowTappableCTAForState( stateName, gameObject );
    }
    
    public void HideCTA()
    {
      CTA.HideCTA();
    }
    
    void OnObjectTapEnded( TappableObject tappableObject )
    {
      OnTapped();
    }
  }
}
