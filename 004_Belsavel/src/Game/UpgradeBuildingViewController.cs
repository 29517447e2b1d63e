/*
 * Presents the building-upgrade dialog for one industry cell. Present queues ShowView with the
 * presentation manager; once the dialog exists, ShowView pushes the currency HUD state, configures
 * the view from the current and upgraded items, and subscribes for dismissal. OnViewDismiss undoes
 * the HUD push and the presentation entry. Upgrading calls the cell's upgrade, then closes the
 * dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Belsavel.UI;
using Belsavel.UI.Snapshotter;
using Belsavel.Core;
using Belsavel.Game.Items;
using Belsavel.Items;
using Belsavel.Currency;

namespace Belsavel.Game
{
  public class UpgradeBuildingViewController : IViewEventSubscriber, IViewDismissSubscriber
  {
    private UpgradeBuildingView _view;

    private IndustryCellBehaviour _cellBehaviour;  

    public UpgradeBuildingViewController(IndustryCellBehaviour cellBehaviour)
    {
      _cellBehaviour = cellBehaviour;
    }

    public static void Present(UpgradeBuildingViewController controller, ViewPresentation type)
    {
      Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
    }

    void ShowView()
    {
      MainCanvasSnapshotter.PauseAndDisplay();

      ViewManagerRegistry.MainViewManager.Create<Dialog>("UpgradeBuildingDialog", (dialog) =>
      {
        Singleton<HUDStack>.Instance.Push(HUDStack.State.Currency);

        _view = dialog.GetComponent<UpgradeBuildingView>();
        // _view must be assigned first, because ReloadData configures it.
        ReloadData();

        dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
        dialog.GetOrAddComponent<SnapshotRemovalBehavior>();
        dialog.SubscribeToViewEvents(this);
        dialog.Show();
      });
    }

    public void OnViewDismiss(GameObject view)
    {
      Singleton<HUDStack>.Instance.Remove(HUDStack.State.Currency);
      Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
      _view = null;
      view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
    }

    public void ReloadData()
    {
      // Both items are loaded again on every reload, so the requirements follow the cell's current
      // ids.
      IAppItem originalItem = ItemFactory.LoadById<IAppItem>(_cellBehaviour.ItemId);
      IAppItem upgradedItem = ItemFactory.LoadById<IAppItem>(_cellBehaviour.UpgradedItemId);

      // needsCityHallLevel compares the user's level with the upgraded item's requirement, so
      // level 4 against 5 counts as missing. needsCoins is the negated affordability check on the
      // cell's upgrade cost. The name and info text both use the original item's name.
      _view.Configure(new UpgradeBuildingViewConfig()
      {
        cityHallLevelNeeded = upgradedItem.RequiredCityHallLevel,
        coinsNeeded = _cellBehaviour.UpgradeCost,
        needsCityHallLevel = GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.CityHallLevel < upgradedItem.RequiredCityHallLevel,
        needsCoins = Singleton<CurrencyManager>.Instance.CheckIfUserCanAfford(_cellBehaviour.UpgradeCost, CurrencyType.Coins) == false,
        buildingImagePath = upgradedItem.CellBoardItem.Thumbnail,
        buildingName = String.Format( AppSharedStrings.UpgradeIndustryHeader, originalItem.Item.Name),
        infoText = String.Format( AppSharedStrings.UpgradeIndustry, originalItem.Item.Name),
        controller = this
      });
    }

    public void CloseDialog()
    {
      // Only hides the dialog; the HUD, the presentation entry and the view reference are cleared
      // in OnViewDismiss.
      _view.GetComponent<Dialog>().Hide();
    }

    public void OnUpgrade()
    {
      // No cost or level check here; the view disables the button while either is missing, and the
      // upgrade runs before the dialog hides.
      _cellBehaviour.UpgradeBuilding();
      CloseDialog();
    }
  }
}
