/*
 * Shows a tooltip for a raw good with its name and the city hall level that unlocks it. The
 * controller looks up the craft by id once at construction, loads the tooltip through the main
 * view manager, fills it through ReloadData and places it on the parent transform. Dismiss cancels
 * a pending load and hides a shown tooltip, while RemoveView destroys the view object outright.
 * Missing craft data falls back to an empty name and level 0.
 */
using System;
using UnityEngine;
using Belsavel.UI;
using Belsavel.Core;
using Belsavel.Crafting;


namespace Belsavel.Game
{

  // Configure Requirements
  [Serializable]
  public class RawGoodsTooltipViewConfig
  {
    public string itemName;
    public int lockedCityHallLevel;
  }


  // View
  public class RawGoodsTooltipView : MonoBehaviour, IConfigurable<RawGoodsTooltipViewConfig>
  {
    [SerializeField]
    private FontController _itemName;
    [SerializeField]
    private FontController _lockedText;

    /// <summary>
    /// Copied onto the tooltip only when no direction is given.
    /// </summary>
    public Vector2 Offset = new Vector2(-20, 20);

    public void Configure(RawGoodsTooltipViewConfig config)
    {
      _itemName.text = config.itemName;
      // Only the number is written; any wording around it has to come from the prefab.
      _lockedText.text = config.lockedCityHallLevel.ToString();
    }
  }


  // View Controller
  public class RawGoodsTooltipViewController
  {
    private RawGoodsTooltipView _tooltipView;
    private RectTransform _parentTransform;
    private AppCraftMessage _craftItem;
    private Direction? _direction;
    private bool _persistent;
    /// <summary>
    /// Starts as an empty request so Dismiss can call Cancel even before ShowView has run.
    /// </summary>
    private ViewLoadRequest _viewLoadRequest = new ViewLoadRequest();

    public RawGoodsTooltipViewController(RectTransform inParent, int craftId, Direction? direction = null,
                                          bool persistent = false)
    {
      _parentTransform = inParent;
      // The item may be missing. CityHallLevelLock and ItemName both handle null.
      _craftItem = GameContextModel<CraftDictionaryMessage, AppCraftList>.Instance.LoadById(craftId);
      _direction = direction;
      _persistent = persistent;
    }

    public static void Present(RawGoodsTooltipViewController controller)
    {
      controller.ShowView();
    }

    void ShowView()
    {
      _viewLoadRequest = 
      ViewManagerRegistry.MainViewManager.Create<Tooltip>(
        "RawGoodsTooltip",
        delegate (Tooltip tooltip) 
        {
          _tooltipView = tooltip.GetComponent<RawGoodsTooltipView>();
    
          ReloadData();
          
    	  // if the direction is not null that means it is going to use the overlay path, so we need the normal sized offset
          if( _direction == null )
          {
            tooltip.Offset = _tooltipView.Offset; 
          }
          tooltip.SetHideFlags(false, _persistent, !_persistent, false);
          tooltip.ShowOnView( _parentTransform, _direction );
        }
      );
    }

    public void Dismiss()
    {
      // Cancels a load that may still be in flight, then hides a tooltip that has already loaded.
      _viewLoadRequest.Cancel();
      if (_tooltipView != null)
      {
        _tooltipView.GetComponent<Tooltip>().Hide();
        _tooltipView = null;
      }
    }

    public void RemoveView()
    {
      if (_tooltipView != null)
      {
        // Unlike Dismiss, destroys the GameObject directly instead of going through the tooltip's
        // Hide.
        UnityEngine.Object.Destroy(_tooltipView.gameObject);
        _tooltipView = null;
      }
    }

    public bool IsShowing
    {
      get
      {
        // True only from the load callback until Dismiss or RemoveView clears the view.
        return _tooltipView != null;
      }
    }

    public int CityHallLevelLock
    {
      get
      {
        // Example: an id with no craft entry gives level 0, and ItemName gives an empty string.
        return _craftItem == null ? 0 : _craftItem.requiredCityHallLevel;
      }
    }
    public string ItemName
    {
      get
      {
        return _craftItem == null ? string.Empty : _craftItem.BaseCraft.name;
      }
    }

    public void ReloadData()
    {
      // Must run after the load callback has set _tooltipView.
      _tooltipView.Configure(new RawGoodsTooltipViewConfig()
      {
        itemName = ItemName,
        lockedCityHallLevel = CityHallLevelLock,
      });
    }
  }
}
