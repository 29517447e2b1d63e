/*
 * Unity component for one order cell, showing one of four modes, each with its own container of
 * serialized UI objects. Configure stores the config and delegate, activates only the container
 * for the mode, and fills that mode's labels and images. In progress, a coroutine polls once a
 * second until the craft ready time and then swaps the make button for the collect button. Button
 * handlers wired in the scene forward to the delegate, and the coin rect and interactability
 * methods let the controller drive the reward animation for the current mode.
 */
using System.Collections;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game {
    public class TimedOrderSetItemView : MonoBehaviour, IConfigurable<TimedOrderSetItemViewConfig>, ICollectionViewElement {
        public enum Mode {
            InProgress,
            ReadyToDeliver,
            Delivered,
            OnCooldown,
        }

        // -----------------------------------------------------------------------
        // Public Properties

        public int Index { get; set; }

        public void Configure(TimedOrderSetItemViewConfig config) {
            _config = config;
            _delegate = config.Delegate;
            
            // Each line compares against a different mode, so exactly one of the four containers
            // ends up active.
            _inProgressContainer.SetActive(config.Mode == Mode.InProgress);
            _cooldownContainer.SetActive(config.Mode == Mode.OnCooldown);
            _deliveredContainer.SetActive(config.Mode == Mode.Delivered);
            _readyToDeliverContainer.SetActive(config.Mode == Mode.ReadyToDeliver);

            switch (config.Mode) 
            {
                case Mode.InProgress:
                    SetupInProgressState(config);
                    break;
                case Mode.ReadyToDeliver:
                    SetupReadyToDeliverState(config);
                    break;
                case Mode.Delivered:
                    SetupDelivered(config);
                    break;
                case Mode.OnCooldown:
                    SetupCooldownState(config);
                    break;
            }
        }
        
        public RectTransform GetCoinTransform()
        {
            // Only the in-progress and ready-to-deliver layouts have a coin origin. Delivered and
            // cooldown return null, which makes TimedOrderSetItemViewController.CoinAnimation skip
            // the flight and run its callback at once.
            switch (_config.Mode)
            {
                case Mode.InProgress:
                    return _inProgressCoinRect;
                case Mode.ReadyToDeliver:
                    return _readyToDeliverCoinRect;
                default:
                    return null;
            }
        }

        public void SetCanvasGroupInteractable(bool interactable)
        {
            // Delivered and cooldown have no canvas group, so the call does nothing in those
            // modes. The in-progress and ready setups turn interactability back on, undoing a
            // disabled state left on a reused view.
            switch (_config.Mode)
            {
                case Mode.InProgress:
                    _inProgressCanvasGroup.interactable = interactable;
                    break;
                case Mode.ReadyToDeliver:
                    _readyToDeliverCanvasGroup.interactable = interactable;
                    break;
            }
        }

        private void SetupInProgressState(TimedOrderSetItemViewConfig config)
        {
            _inProgressCanvasGroup.interactable = true;

            _inProgressItemImage.AsyncLoadSprite(config.ItemImageName);
            // Shows the storage count over the required count, e.g. 2 of 5 as "2/5". The "n0"
            // format on the reward adds group separators and drops decimals.
            _inProgressQuantityLabel.text = string.Format("{0}/{1}", config.CurrentAmount, config.RequiredCount);
            _inProgressSpeedUpLabel.text = CurrencyManager.Instance.FormatCurrencyString(config.FavorCostSpeedUp);
            _inProgressRewardAmountLabel.text = config.RewardAmount.ToString("n0");

            RefreshInProgressStateButtons(config);            
        }

        private void RefreshInProgressStateButtons(TimedOrderSetItemViewConfig config)
        {
            // The item needs collecting once it is crafting or ready and its ready time is not in
            // the future; a ready time equal to Now already counts. Otherwise the make button
            // shows.
            bool doesNeedToCollect = config.IsCraftingOrReady && config.TimeWhenCraftReady <= TimeUtils.Now;

            _makeButton.SetActive(!doesNeedToCollect);
            _collectButton.SetActive(doesNeedToCollect);
            
            // While crafting is still running, any old timer is stopped before a new one starts,
            // so repeated Configure calls on a reused view leave only one coroutine polling.
            if (config.IsCraftingOrReady && !doesNeedToCollect)
            {
                StopCraftingTimer();
                StartCraftingTimer();
            }           
        }

        private void SetupReadyToDeliverState(TimedOrderSetItemViewConfig config)
        {
            _readyToDeliverCanvasGroup.interactable = true;

            _readyToDeliverItemImage.AsyncLoadSprite(config.ItemImageName);
            _readyToDeliverRewardAmountLabel.text = config.RewardAmount.ToString("n0");
            _readyToDeliverQuantityLabel.text = string.Format("{0}/{1}", config.CurrentAmount, config.RequiredCount);
        }

        private void SetupDelivered(TimedOrderSetItemViewConfig config)
        {
            _deliveredItemImage.AsyncLoadSprite(config.ItemImageName);
        }

        private void SetupCooldownState(TimedOrderSetItemViewConfig config)
        {
            _cooldownItemImage.AsyncLoadSprite(config.ItemImageName);
        }

        public void OnActionButtonPressed()
        {
            _delegate.PerformAction();
        }

        public void OnBuyButtonPressed()
        {
            _delegate.BuyItem();
        }

        public void DeliverButtonPressed()
        {
           _delegate.DeliverOrder();
        }

        public void OnCollectButtonPressed()
        {
            _delegate.Collect();
        }
        /// <summary>
        /// StartCoroutine runs on this MonoBehaviour, so Unity stops the timer if the cell's
        /// GameObject is deactivated.
        /// </summary>
        private void StartCraftingTimer() {
            _craftingTimer = StartCoroutine(RefreshOnCraftingTimerComplete());
        }

        private void StopCraftingTimer()
        {
            // The null check lets this run when no timer was ever started.
            if (_craftingTimer !=  null)
            {
                StopCoroutine(_craftingTimer);
                _craftingTimer = null;
            }
        }
        
        private IEnumerator RefreshOnCraftingTimerComplete()
        {
            // Reads _config on each pass, so a later Configure changes the time being waited for.
            // Polling once a second means the button can switch up to a second after the ready
            // time.
            while(TimeUtils.Now < _config.TimeWhenCraftReady) {
                yield return new WaitForSeconds(1f);
            }
            TimerComplete();
        }

        private void TimerComplete()
        {
            // Re-evaluates with the stored config; since Now has reached the ready time, this
            // shows the collect button and starts no new timer.
            RefreshInProgressStateButtons(_config);
        }


        // -----------------------------------------------------------------------
        // Private
        [Header("In progress")]
        [SerializeField] private GameObject _inProgressContainer;
        [SerializeField] private Image _inProgressItemImage;
        [SerializeField] private RectTransform _inProgressCoinRect;
        [SerializeField] private FontController _inProgressQuantityLabel;
        [SerializeField] private FontController _inProgressSpeedUpLabel;
        [SerializeField] private FontController _inProgressRewardAmountLabel;
        [SerializeField] private CanvasGroup _inProgressCanvasGroup;
        [SerializeField] private GameObject _makeButton;
        [SerializeField] private GameObject _collectButton;

        [Header("Ready to deliver")]
        [SerializeField] private GameObject _readyToDeliverContainer;
        [SerializeField] private Image _readyToDeliverItemImage;
        [SerializeField] private RectTransform _readyToDeliverCoinRect;
        [SerializeField] private FontController _readyToDeliverRewardAmountLabel;
        [SerializeField] private FontController _readyToDeliverQuantityLabel;
        [SerializeField] private CanvasGroup _readyToDeliverCanvasGroup;

        [Header("Delivered")]
        [SerializeField] private GameObject _deliveredContainer;
        [SerializeField] private Image _deliveredItemImage;

        [Header("On cooldown")]
        [SerializeField] private GameObject _cooldownContainer;
        [SerializeField] private Image _cooldownItemImage;
        
        private ITimedOrderSetItemViewDelegate _delegate;
        private TimedOrderSetItemViewConfig _config;
        private Coroutine _craftingTimer;
    }
}
