/*
 * Shows the not-enough-gems or not-enough-coins upsell once the user's level reaches the
 * configured minimum, and a fail message dialog otherwise. For gems, it stores a cell id and a
 * reload callback. When the gem view reports a completed purchase, the following dismissal
 * reselects that cell, runs the callback and clears all three fields. A dismissal without a
 * completed purchase changes nothing here.
 */
using System;
using Belsavel.Game;
using Belsavel.UI;
using Belsavel.UI.ViewControllers;
using Belsavel.CellBoard;
using Belsavel.InputHandling;
using Belsavel.Core;
using Belsavel.Currency;

namespace Belsavel.Game
{
	public class AppUpsellManager : Singleton<AppUpsellManager>
	{
		ulong _reopenCellIdOnGemPurchase;
		Action _reloadCallback;
		bool _purchaseCompleted;

		void Awake()
		{
			// The handlers are static event subscriptions, paired with the removals in OnDestroy
			// so they don't outlive this instance.
			NotEnoughGemsViewController.OnPurchaseComplete += OnGemPurchaseComplete;
			NotEnoughGemsViewController.OnPurchaseDismissed += OnGemUpsellDismissed;
		}

		protected override void OnDestroy()
		{
			NotEnoughGemsViewController.OnPurchaseComplete -= OnGemPurchaseComplete;
			NotEnoughGemsViewController.OnPurchaseDismissed -= OnGemUpsellDismissed;
		}

		void OnGemPurchaseComplete()
		{
			// Only sets a flag; the reselect and the callback wait for OnGemUpsellDismissed.
			_purchaseCompleted = true;
		}

		void OnGemUpsellDismissed()
		{
			// store and consume cell id
			if (!_purchaseCompleted)
			{
				return;
			}
			var reopenCell = _reopenCellIdOnGemPurchase;
			
			// Zero means there is no cell to reselect. A cell id that no longer resolves to a cell
			// is skipped.
			if (reopenCell != 0)
			{
				var cell = Cell.GetCellWithCellId(reopenCell);
				if (cell != null)
				{
					SelectionManager.Instance.SelectObject(cell.gameObject);
				}
			}

			if (_reloadCallback != null)
			{
				_reloadCallback();
			}
			// Reset after each completed purchase so a later upsell starts with no leftover cell,
			// callback or flag.
			_reloadCallback = null;
			_reopenCellIdOnGemPurchase = 0;
			_purchaseCompleted = false;
		}

		public void DisplayGemUpsellWithCellReselect(int actionCost, ulong cellId, int? trackingItemId = null, Action callbackAfterReload = null)
		{
			// recused this call to DisplayGemUpsell so we can track which cell to reselect on favor purchase.
			_reopenCellIdOnGemPurchase = cellId;
			// Stores the cell id and then shows the same gem upsell. DisplayGemUpsell itself never
			// sets or clears the cell id.
			DisplayGemUpsell(actionCost, trackingItemId, callbackAfterReload);
		}

		public void DisplayGemUpsell(int actionCost, int? trackingItemId = null, Action callbackAfterReload = null)
		{
			if(GameContextModel<Belsavel.Core.GameContext.IUserInfoMessage, UserInfo>.Instance.Level >= GameContextModel<AppConstantsMessage,AppConstants>.Instance.HomeFavorButtonMinLevel)
			{
				var gemNeeded = CurrencyManager.Instance.CurrencyMissing(actionCost, CurrencyType.Gems);
				
				// Static tracking fields that gem upsell logging reads later. A null
				// trackingItemId is recorded as 0.
				IAPTrackUtils.NotEnoughGemsViewDetail = IAPTrackUtils.kViewDetailGemItems;
				IAPTrackUtils.TargetItemId = trackingItemId.HasValue? trackingItemId.Value : 0;
				
				// Replaces any earlier callback, even with null.
				_reloadCallback = callbackAfterReload;
				NotEnoughGemsViewController.Present(new NotEnoughGemsViewController(gemNeeded), ViewPresentation.Immediate);
			}
			else
			{
				var messageViewController = new MessageViewController(AppSharedStrings.FailMessageTitle, AppSharedStrings.FailMessageBodyNotEnoughFavor, "MessageDialog");
				MessageViewController.Present(messageViewController, ViewPresentation.Immediate);
			}
		}

		/// <summary>
		/// Unlike the gem path, the completion callback goes straight to the coin view and no state
		/// is kept here.
		/// </summary>
		public void DisplayCoinUpsell(int actionCost, Action purchaseCompleteCallback)
		{	
			if(GameContextModel<Belsavel.Core.GameContext.IUserInfoMessage, UserInfo>.Instance.Level >= GameContextModel<AppConstantsMessage,AppConstants>.Instance.HomeFavorButtonMinLevel)
			{
				var coinsNeeded = CurrencyManager.Instance.CurrencyMissing(actionCost, CurrencyType.Cash);
				NotEnoughCoinsViewController.Present(new NotEnoughCoinsViewController(coinsNeeded, purchaseCompleteCallback), ViewPresentation.Immediate);
			}
			else
			{
				var messageViewController = new MessageViewController(AppSharedStrings.FailMessageTitle, AppSharedStrings.FailMessageBodyNotEnoughCoins, "MessageDialog");
				MessageViewController.Present(messageViewController, ViewPresentation.Immediate);
			}
		}
	}
}
