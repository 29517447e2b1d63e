/*
 * Shows a dialog for a single-gift notice and grants its reward when the dialog closes.
 * SetNoticeMessage stores the message and picks an image, from the currency reward if there is one
 * and otherwise from the first item reward. Present queues ShowView, which builds the dialog from
 * the notice's prefab, hides the HUD and makes this object the view's delegate. The close button,
 * the action button and Android back all lead to Dismiss, which restores the HUD, records a gift
 * change event and grants the reward. The reward is granted either by applying it and opening the
 * item in edit mode, or by flying it to the HUD.
 */
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.DisplayNotice;
using Belsavel.Currency;
using Belsavel.Items;
using Belsavel.Game.Items;
using UnityEngine;
using Belsavel.UI;
using Belsavel.Rewards;
using Belsavel.Rewards.FlyingObject;
using Belsavel.UI.Snapshotter;

namespace Belsavel.Game.DisplayNotice {
public class AppDynamicSingleGiftNoticeViewController : IAppDynamicSingleGiftNoticeViewDelegate, INoticeViewController, IViewEventSubscriber, IViewDismissSubscriber
{
    private AppDynamicSingleGiftNoticeMessage _notice;
    private AppDynamicSingleGiftNoticeView _view;
    /// <summary>
    /// This is reset to false each time the dialog is created, and set to true just before Dismiss,
    /// so that GiftItems can choose the edit-mode branch.
    /// </summary>
    private bool _actionButtonTriggered;
    private string _imageName;
    private string _prefabName;


    public AppDynamicSingleGiftNoticeViewController() {
    }

    public void SetNoticeMessage(INoticeMessage inputMessage)
    {
        _notice = inputMessage as AppDynamicSingleGiftNoticeMessage;

        // The currency reward takes precedence: when it is present, item rewards are not read
        // here.
        if (_notice.currencyGroupReward != null) {
            ICurrencyCost currencyCost = new GameCurrencyCost(_notice.currencyGroupReward);
            // An invalid currency cost leaves _imageName null.
            if (currencyCost.IsValid()) {
                _imageName = currencyCost.GetSingularCurrencyAmount().GetCurrencyThumbnail();
            }
        } else if (_notice.itemRewards.Length > 0) {
            var item = ItemFactory.LoadById<IAppItem>(_notice.itemRewards[0].itemId);
            if (item != null) {
                _prefabName = item.UIImagePrefabName;
                _imageName = item.CellBoardItem.Thumbnail;
            }
        }
    }

    public void OnViewDismiss(GameObject view)
    {
        // Removing ShowView uses a delegate equal to the one pushed in Present, since both refer
        // to the same method on the same instance.
        ViewPresentationManager.Instance.Remove(ShowView);
        _notice = null;
        // This undoes the SubscribeToViewEvents call made when the dialog was created.
        view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
    }

    public void Present(ViewPresentation type)
    {
        ViewPresentationManager.Instance.Push(ShowView, type);
    }

    private void ShowView()
    {
        // Without a prefab name nothing is created, so the HUD is not hidden and no reward is
        // granted.
        if (string.IsNullOrEmpty(_notice.prefabName)) {
            return;
        }

        MainCanvasSnapshotter.PauseAndDisplay();

        ViewManager.Create<Dialog>(ViewManagerRegistry.MainViewManager, _notice.prefabName, delegate(Dialog dialog) {

            _actionButtonTriggered = false;

            // The hidden HUD state pushed here is removed in Dismiss, which does so only while
            // _view is set.
            HUDStack.Instance.Push(HUDStack.State.Hidden);

            _view = dialog.GetComponent<AppDynamicSingleGiftNoticeView>();
            _view.Configure(this);

            // Android back calls Dismiss, just like the close button, so the gift is collected on
            // that path too.
            dialog.GetOrAddComponent<AndroidBackCallbackBehaviour>().Callback = Dismiss;
            dialog.GetOrAddComponent<SnapshotRemovalBehavior>();

            dialog.SubscribeToViewEvents(this);

            dialog.Show();
        });
    }

    private void Dismiss()
    {
        // _view is cleared at the end, so Dismiss runs its body at most once per dialog, even if
        // both back and a button fire.
        if (_view != null)
        {
            HUDStack.Instance.Remove(HUDStack.State.Hidden);

            // The gift must be collected before _view is cleared, because GiftItems reads _view to
            // hide the dialog and to find the prize rect.
            CollectGiftId(_notice.giftId);
            _view = null;
        }
    }

    public string HeaderText { get { return _notice.headerText; } }
    public string BodyText { get { return _notice.bodyText; } }
    public string ActionText { get { return _notice.mainActionText; } }
    /// <summary>
    /// The quantity is the first currency amount when a currency reward exists, otherwise the first
    /// item's quantity, and 0 when there are neither.
    /// </summary>
    public int Quantity
    {
        get
        {
            int quantity = 0;

            if (_notice.currencyGroupReward != null)
            {
                // for now its just a single Currency reward
                ICurrencyReward currencyReward = GameCurrencyReward.CreateGameCurrencyReward(_notice.currencyGroupReward);
                quantity = (int)currencyReward.CurrencyAmounts.GetFirst().Amount;
            } else if( _notice.itemRewards != null ) {
                ItemQuantityMessage item = _notice.itemRewards.GetFirst();
                quantity = item.quantity;
            }

            return quantity;
        }
    }
    /// <summary>
    /// Population is read from the first item reward even when a currency reward is present, and it
    /// is 0 when there are no item rewards or the item fails to load.
    /// </summary>
    public int Population
    {
        get
        {
            int pop = 0;
            if (_notice.itemRewards != null)
            {
                ItemQuantityMessage itemMsg = _notice.itemRewards.GetFirst();
                IAppItem item = ItemFactory.LoadById<IAppItem>(itemMsg.itemId);
                if (item != null)
                {
                    pop = item.Population;
                }
            }
            return pop;
        }
    }
    public string ImageName {get { return _imageName;}}
    public string ImagePrefab {get { return _prefabName;}}

    // IAppDynamicSingleGiftNoticeViewDelegate
    public void CloseButtonTriggered()
    {
        Dismiss();
    }

    public void ActionButtonTriggered()
    {
        _actionButtonTriggered = true;
        Dismiss();
    }

    private void CollectGiftId(int giftId)
    {
        // The gift change event is queued before any reward is applied.
        ChangeEventController.Instance.AddChangeEvent(new DynamicNoticeGiftChangeEventMessage(giftId));

        GiftItems();
    }

    private void GiftItems()
    {
        // OnViewDismiss sets _notice to null, after which this grants nothing.
        if (_notice != null) {
            var reward = new RewardDescriptor();

            bool isBoardItem = false;
            if (_notice.currencyGroupReward != null) {
                reward.CurrencyReward = GameCurrencyReward.CreateGameCurrencyReward(_notice.currencyGroupReward);
            } else if( _notice.itemRewards != null ) {
                ItemQuantityMessage item = _notice.itemRewards.GetFirst();
                reward.ItemId = item.itemId;
                reward.ItemQuantity = item.quantity;
                var appItem = ItemFactory.LoadById<IAppItem>(reward.ItemId);
                // As in SetNoticeMessage, an item id that fails to load is treated as not a board
                // item.
                isBoardItem = appItem != null && appItem.IsBoardItem;
            }

            // Only the first reward made from the descriptor is used.
            var iReward = RewardFactoryManager.GetFactory().MakeRewardsWithDescriptor(reward).GetFirst();

            if (iReward != null) {
                // An action press on a board item applies the reward at once, hides the dialog and
                // opens the item in edit mode, with no flying animation.
                if (_actionButtonTriggered && isBoardItem) {
                    iReward.Apply();
                    GameActionShowItemInEditMode action = new GameActionShowItemInEditMode(reward.ItemId);
                    _view.GetComponent<Dialog>().Hide();
                    action.Execute();
                } else {
                    // The reward is taken out of the display value before it is applied, and added
                    // back in the completion callback below, so the shown amount changes only when
                    // the flying object finishes.
                    iReward.RemoveFromDisplayValue();
                    iReward.Apply();

                    // The view is copied to a local because Dismiss sets _view to null right after
                    // this returns, while the callbacks below run later.
                    AppDynamicSingleGiftNoticeView view = _view;

                    var rewardConfig = FlyingUIObjectConfigFactoryManager.GetFactory().MakeConfig(iReward, view.GetPrizeRect());
                    rewardConfig.prefabName = "HUDFlyingObject";
                    // Once the flying object's view loads, the prize image and the dialog are
                    // hidden.
                    rewardConfig.viewLoadedCallback = delegate {
                        view.HideReward();
                        view.GetComponent<Dialog>().Hide();
                    };
                    rewardConfig.completionCallback = delegate {
                        iReward.AddToDisplayValue();
                    };


                    FlyingUIObjectViewController.Present(new FlyingUIObjectViewController(rewardConfig));
                }

            } else {
                // When the descriptor yields no reward, the dialog is simply hidden.
                _view.GetComponent<Dialog>().Hide();
            }
        }
    }
}
} // namespace Belsavel.Game.DisplayNotice
