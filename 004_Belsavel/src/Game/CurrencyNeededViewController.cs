/*
 * Tells the user which currency they lack for a cost and offers to take them where it can be
 * obtained. The constructor records the first currency in the cost that the user can't spend.
 * Present queues ShowView, which builds the dialog, hides the HUD and subscribes to view events.
 * OnViewDismiss undoes those steps, and GoToCurrencySource closes the dialog before running the
 * go-to-source action for the recorded currency.
 */
using Belsavel.CurrencyShop;
using Belsavel.UI;
using Belsavel.UI.Snapshotter;
using Belsavel.Core;
using UnityEngine;
using Belsavel.Currency;

namespace Belsavel.Game
{
    public class CurrencyNeededViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private CurrencyNeededView _currencyNeededView;
        private int _missingCurrencyId;

        public CurrencyNeededViewController(ICurrencyCost cost)
        {
            foreach(ICurrencyAmount amount in cost.CurrencyAmounts)
            {
                // Only the first unaffordable currency is kept, and if every amount is affordable,
                // _missingCurrencyId stays at its default of 0.
                if (!CurrencyManager.Instance.GetUserCurrency(amount.CurrencyId).CanSpend(amount))
                {
                    this._missingCurrencyId = amount.CurrencyId;
                    break;
                }
            }
        }

        public static void Present(CurrencyNeededViewController controller, ViewPresentation type)
        {
            ViewPresentationManager.Instance.Push(controller.ShowView, type);
        }

        private void ShowView()
        {
            MainCanvasSnapshotter.PauseAndDisplay();
            ViewManagerRegistry.MainViewManager.Create<Dialog>("CurrencyNeededDialog", (Dialog dialog) =>
            {
                // This Hidden state is pushed once for each shown dialog and removed in
                // OnViewDismiss, which keeps the HUD stack balanced.
                HUDStack.Instance.Push(HUDStack.State.Hidden);
                
                _currencyNeededView = dialog.GetComponent<CurrencyNeededView>();
                _currencyNeededView.Configure(this.GetConfig());

                dialog.GetOrAddComponent<SnapshotRemovalBehavior>();
                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();

                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        private void Dismiss()
        {
            if (_currencyNeededView != null)
            {
                _currencyNeededView.GetComponent<Dialog>().Hide();
                // Clearing the reference makes a second Dismiss do nothing.
                _currencyNeededView = null;
            }
        }

        public void OnViewDismiss(GameObject view)
        {
            HUDStack.Instance.Remove(HUDStack.State.Hidden);

            // Removes the ShowView entry that Present queued.
            ViewPresentationManager.Instance.Remove(ShowView);

            view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
        }

        public void GoToCurrencySource()
        {
            Dismiss();

            GameActionGoToCurrencySource goAction = new GameActionGoToCurrencySource(_missingCurrencyId);
            goAction.Execute();
        }

        private CurrencyNeededViewConfig GetConfig()
        {
            CurrencyNeededViewConfig config = new CurrencyNeededViewConfig();

            config.controller = this;
            // amount is the user's current balance of the missing currency, not the amount the
            // cost requires.
            config.amount = CurrencyManager.Instance.GetUserCurrency(_missingCurrencyId).Amount;
            config.currencyImagePath = CurrencyManager.Instance.GetCurrency(_missingCurrencyId).Thumbnail;

            // Only the timed-order reward currency gets custom header, body and action text, and
            // other currencies keep the config's defaults.
            if (_missingCurrencyId == AppConstants.Instance.TimedOrderSetRewardCurrencyId)
            {
                config.headerText = string.Format(AppStrings.Instance.StringForKey("CURRENCY:FAIL_MESSAGE_TITLE_NOT_ENOUGH_TICKETS"));
                config.bodyText = string.Format(AppStrings.Instance.StringForKey("CURRENCY:FAIL_MESSAGE_BODY_NOT_ENOUGH_TICKETS"));
                config.actionText = string.Format(AppStrings.Instance.StringForKey("CURRENCY:FAIL_MESSAGE_ACTION_NOT_ENOUGH_TICKETS"));
            }

            return config;
        }
    }
}
