/*
 * Animator state behaviours for a trading cell. Each state attaches its tap handler to the cell's
 * OnTapped on enter and detaches it on exit, so only the active state reacts to taps. Idle and
 * ready-to-collect open the trading view, and locked opens the locked view for the cell's item.
 * Ready-to-collect also shows the CTA for as long as it is active.
 */
using UnityEngine;
using Belsavel.UI;
using Belsavel.Core;
using Belsavel.Items;
using Belsavel.Game.Items;
using Belsavel.Game.Trade;

namespace Belsavel.Game
{
  public class TradingIdleStateMachineBehaviour : TradingStateMachineBehaviour
  {
    public override void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
      TradingCellBehaviour.OnTapped += HandleTap;
    }
    
    public override void OnStateExit( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
      TradingCellBehaviour.OnTapped -= HandleTap;
    }

    void HandleTap()
    {
      TradingViewController.Present(new TradingViewController(), ViewPresentation.Immediate);
    }
  }

  public class TradingLockedStateMachineBehaviour : TradingStateMachineBehaviour
  {
    public override void OnStateEnter( Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex )
    {
      TradingCellBehaviour.OnTapped += HandleTap;
    }
    
    public override void OnStateExit( Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex )
    {
      TradingCellBehaviour.OnTapped -= HandleTap;
    }

    void HandleTap()
    {
      var itemModel = ItemFactory.LoadById<IAppItem>( TradingCellBehaviour.ItemId );
      
      // When the item model is not valid the tap does nothing.
      if( itemModel.IsValid() )
      {
        TradingLockedViewController.Present( new TradingLockedViewController(itemModel) );
      }
    }
  }
  
  public class TradingReadyToCollectStateMachineBehaviour : TradingStateMachineBehaviour
  {
    const string kReadyToCollectCTA = "TradingReadyToCollect";

    public override void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
      TradingCellBehaviour.OnTapped += HandleTap;
      // The CTA stays up for the life of this state and is hidden on exit.
      TradingCellBehaviour.ShowCTA( kReadyToCollectCTA );
    }
    
    public override void OnStateExit( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
      TradingCellBehaviour.OnTapped -= HandleTap;
      TradingCellBehaviour.HideCTA();
    }
    
    void HandleTap()
    {
      TradingViewController.Present( new TradingViewController(), ViewPresentation.Immediate );
    }
  }

  public class TradingStateMachineBehaviour : StateMachineBehaviour
  {
    /// <summary>
    /// Assigned by TradingCellBehaviour.Awake to every such behaviour in its animator.
    /// </summary>
    public TradingCellBehaviour TradingCellBehaviour { get; set; }
  }
}
