/*
 * Fills one promotion menu row from its config: the title, the description, and play or install
 * text depending on whether the app is installed. The icon is set only while the row is active,
 * and an inactive row defers it to OnEnable. On disable, an icon loaded from the URL is saved back
 * into the config, so a row that later uses that config shows it without downloading it again.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Ads.UI
{
	public class PromotionAdMenuRowView : MonoBehaviour
	{
		[SerializeField]
		private Image _image;
		[SerializeField]
		private FontController _title;
		[SerializeField]
		private FontController _description;
		[SerializeField]
		private Button _installButton;
		[SerializeField]
		private FontController _installButtonText;

		private PromotionAdMenuViewController.PromotionAdMenuRowViewConfig _config;
		private bool _loadImage = false;

		public void Configure(PromotionAdMenuViewController.PromotionAdMenuRowViewConfig config)
		{
			_config = config;
			var item = _config.adItem;
			_title.text = item.Title;
			_description.text = item.Description;

			if (_config.installed || _config.appInstalledByUser)
			{
				_installButtonText.text = item.PlayButtonText;
			}
			else
			{
				_installButtonText.text = item.InstallButtonText;
			}

			if (isActiveAndEnabled)
			{
				SetImage();
			}
			else
			{
				_loadImage = true;
			}
		}

		private void OnEnable()
		{
			if (_loadImage)
			{
				SetImage();
			}
		}

		private void OnDisable()
		{
			if (_config == null || _image == null)
			{
				return;
			}

			if (_config.sprite == null && _image.sprite != null)
			{
				_config.sprite = _image.sprite;
			}
		}

		private void SetImage()
		{
			if (_config.sprite == null)
			{
				// Clears the old icon first, so a reused row shows no stale image while the new
				// one downloads.
				_image.sprite = null;
				_image.AsyncLoadSpriteFromURL(_config.adItem.IconImageUrl);
			}
			else
			{
				_image.sprite = _config.sprite;
				_image.enabled = true;
			}

			_loadImage = false;
		}

		public void OnInstallButtonTapped()
		{
			_config.controller.LaunchOrInstall(_config.adItem);
		}
	}
}
