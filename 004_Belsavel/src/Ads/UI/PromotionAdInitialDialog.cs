/*
 * Shows the promotion dialog from the game context once per login: on Awake if the user is already
 * logged in, otherwise on the first login success, after which it unsubscribes. Any earlier
 * presenter is reset before a new one is made. The new presenter gets the inspector orientation
 * and hands texture ownership to the presented controller.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.Core.API;
using Belsavel.Ads.UI;

namespace Belsavel.Ads.UI {
	public class PromotionAdInitialDialog : MonoBehaviour
	{
		private PromotionAdDialogPresenter _dialogPresenter;
		public PromotionAdDialogPresenter.DialogOrientation orientation;

		private void Awake()
		{
			LoginController.OnLoginSuccess += HandleOnLoginSuccess;
			if (Singleton<LoginController>.Instance.isLoggedIn)
			{
				PresentInitialAdDialogIfNecessary();
			}
		}

		private void OnDestroy()
		{
			LoginController.OnLoginSuccess -= HandleOnLoginSuccess;
		}

		private void HandleOnLoginSuccess(IAPIRequest request, ResponseMessage response)
		{
			LoginController.OnLoginSuccess -= HandleOnLoginSuccess;
			PresentInitialAdDialogIfNecessary();
		}

		private void PresentInitialAdDialogIfNecessary()
		{
			if (_dialogPresenter != null)
			{
				_dialogPresenter.Reset();
			}

			if (!GameContextModel<PromotionAdsMessage, PromotionAds>.Instance.HasDialog)
			{
				return;
			}

			_dialogPresenter = new PromotionAdDialogPresenter(GameContextModel<PromotionAdsMessage, PromotionAds>.Instance.Dialog);
			_dialogPresenter.Orientation = orientation;
			_dialogPresenter.shouldRemoveSpriteReferences = true;
			_dialogPresenter.ShowAdDialog();
		}
	}
}
