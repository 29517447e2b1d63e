/*
 * Dialog view for the needed-parts flow that holds no logic of its own. Configure stores the
 * controller and fills the button title and the total buy-all cost, and each button handler
 * forwards to that controller. The part list is built only when the show begins, through the
 * ViewShowHideHelper subscription made in Awake.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.UI;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.Core.ChangeEvents;
using Belsavel.Items;

namespace Belsavel.Game
{
  /// <summary>
  /// The "need parts" dialog; its buttons and texts come from NeedPartsViewController.
  /// </summary>
  public class NeedPartsView : MonoBehaviour, IViewEventSubscriber, IViewShowBeginSubscriber
  {
    [SerializeField]
    private FontController _buyAllButtonText;
    [SerializeField]
    private FontController _buyAllCostText;
    [SerializeField]
    private RectTransform _partsContainer;

    private NeedPartsViewController _controller;

    void Awake()
    {
      this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
    }

    void OnDestroy()
    {
      GetComponent<ViewShowHideHelper>().Unsubscribe(this);
    }

    public void Configure(NeedPartsViewController data, string buttonTitle)
    {
       _controller = data;

      _buyAllButtonText.text = buttonTitle;
      // The cost is the controller's sum of part costs, formatted by the currency manager.
      _buyAllCostText.text = String.Format("{0}", Singleton<CurrencyManager>.Instance.FormatCurrencyString(_controller.BuyAllCost));
    }

    public void OnViewShowBegin(GameObject view)
    {
      // Configure must have run before the show begins, since _controller is used here.
      _controller.InitializeItemViews(_partsContainer);
    }

    public void OnBuyAllTapped()
    {
      _controller.OnBuyAll();
    }

    public void OnRepairTapped()
    {
      _controller.OnRepair();
    }

    public void OnCloseTapped()
    {
      _controller.CloseDialog();
    }
  }
}
