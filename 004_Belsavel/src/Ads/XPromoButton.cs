/*
 * Shows a promotion icon button once the user is logged in and preloads the dialog linked to that
 * icon. After login it downloads the icon, destroying the button if there is no icon or the icon
 * fails to load, and starts loading the dialog through a PromotionAdDialogPresenter. A press shows
 * the dialog if it has fully loaded; otherwise it launches or installs the promoted app directly.
 * The button is then destroyed unless it is set to persist.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Belsavel.Core;
using Belsavel.Ads.UI;

namespace Belsavel.Ads {
	[RequireComponent(typeof(Image))]
	public class XPromoButton : MonoBehaviour
    {
		public PromotionAdDialogPresenter.DialogOrientation orientation;

		[SerializeField]
		private bool _shouldPersist = false;

        [SerializeField]
        private Image _image;
        [SerializeField]
        private Button _button;

		private PromotionAdIcon _iconData;
		private PromotionAdDialogPresenter _dialogPresenter;

        private void Start()
        {
			LoginController.OnLoginSuccess += HandleOnLoginSuccess;

			// The image and button stay disabled until the icon has loaded, so the button cannot
			// be seen or pressed before then.
			if (_image)
			{
				_image.enabled = false;
			}

			if (_button)
			{
				_button.enabled = false;
			}

			if (Singleton<LoginController>.Instance.isLoggedIn)
			{
				LoadImages();
			}
		}

		private void OnDestroy()
		{
			LoginController.OnLoginSuccess -= HandleOnLoginSuccess;
		}

		private void HandleOnLoginSuccess(Belsavel.Core.API.IAPIRequest request, Belsavel.Core.API.ResponseMessage response)
		{
			LoadImages();
		}

		private void LoadImages()
		{
			// The icon must come first because it sets _iconData, which LoadPromotionDialog needs.
			LoadNewsIcon();
			LoadPromotionDialog();
		}

		private void LoadNewsIcon()
		{
			if (!GameContextModel<PromotionAdsMessage, PromotionAds>.Instance.HasIcon)
			{
				UnityEngine.Object.Destroy(gameObject);
				return;
			}

            _iconData = GameContextModel<PromotionAdsMessage, PromotionAds>.Instance.Icon;
            
            if (_image == null)
            {
                Destroy(gameObject);
                return;
            }

            _image.AsyncLoadSpriteFromURL(_iconData.ImageUrl, HandleIconFinishedLoading);
		}

		private void HandleIconFinishedLoading(bool success)
		{
			if (!success)
			{
				UnityEngine.Object.Destroy(gameObject);
				return;
			}

			_image.enabled = true;

			if (_button)
			{
				_button.enabled = true;
			}
		}

		private bool CanLoadPromotionDialog()
		{
			if (_iconData == null)
			{
				return false;
			}

			if (_iconData.Dialog == null)
			{
				return false;
			}

			return true;
		}

		private void LoadPromotionDialog()
		{
			if (!CanLoadPromotionDialog())
			{
				return;
			}

			if (_dialogPresenter != null)
			{
				_dialogPresenter.Reset();
			}

			_dialogPresenter = new PromotionAdDialogPresenter(_iconData.Dialog);
			_dialogPresenter.Orientation = orientation;
			// This only preloads the dialog; OnButtonPressed shows it.
			_dialogPresenter.LoadAdDialog();
		}

        public void OnButtonPressed()
		{
			if (_dialogPresenter == null || !_dialogPresenter.HasFinishedLoading())
			{
				if (CanLoadPromotionDialog())
				{
				    // Adds a launcher when the object has none, so the fallback works on any
				    // button.
				    var launcher = GetComponent<Belsavel.Ads.UI.PromotionAdsLauncher>();
				    if (launcher == null)
                    {
                        launcher = gameObject.AddComponent<PromotionAdsLauncher>();
                    }
					launcher.LaunchOrInstall(_iconData.Dialog.AppHandler, _iconData.Dialog.InstallUrl);
				}
			}
			else
			{
				_dialogPresenter.ShowAdDialog();
			}

			if (_shouldPersist == false)
			{
				UnityEngine.Object.Destroy(gameObject);
			}
		}
    }
}
