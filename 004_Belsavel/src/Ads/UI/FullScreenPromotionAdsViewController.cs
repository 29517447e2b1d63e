/*
 * The controller holds the promotion data and up to four sprites, and the dialog's view reads the
 * sprites from it when configured. Tapping the art passes the promotion's app handler and install
 * address to LaunchOrInstall. Tapping close dismisses the controller, and the dismissal destroys
 * the sprites' textures when the flag is set.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Ads.UI
{
	/// <summary>
	/// The full-screen promotion dialog: the promotion's art for the screen's orientation (the other
	/// orientation's when it has none), launching the promoted app when the art is tapped.
	/// </summary>
	public class FullScreenPromotionAdsViewController : DialogViewController<FullScreenPromotionAdsViewController>
	{
		/// <summary>
		/// The controller owns the sprites' textures and destroys them once the dialog is gone.
		/// </summary>
		public bool shouldUnloadSpriteTextures;

		private readonly Sprite _backgroundSpritePortrait;
		private readonly Sprite _closeButtonSpritePortrait;
		private readonly Sprite _backgroundSpriteLandscape;
		private readonly Sprite _closeButtonSpriteLandscape;

		public FullScreenPromotionAdsViewController(PromotionAdDialog data, Sprite backgroundSpritePortrait, Sprite closeButtonSpritePortrait,
		                                            Sprite backgroundSpriteLandscape, Sprite closeButtonSpriteLandscape) : base("PromotionAdDialog")
		{
			Data = data;
			_backgroundSpritePortrait = backgroundSpritePortrait;
			_closeButtonSpritePortrait = closeButtonSpritePortrait;
			_backgroundSpriteLandscape = backgroundSpriteLandscape;
			_closeButtonSpriteLandscape = closeButtonSpriteLandscape;
		}

		public PromotionAdDialog Data { get; private set; }

		public Sprite BackgroundSprite
		{
			// Picks the current orientation's sprite and falls back to the other orientation's
			// when that one is null. For example, a 1080 by 1920 screen with no portrait
			// background uses the landscape one. When both are null the result is null.
			get { return IsPortrait ? _backgroundSpritePortrait ?? _backgroundSpriteLandscape : _backgroundSpriteLandscape ?? _backgroundSpritePortrait; }
		}

		public Sprite CloseButtonSprite
		{
			get { return IsPortrait ? _closeButtonSpritePortrait ?? _closeButtonSpriteLandscape : _closeButtonSpriteLandscape ?? _closeButtonSpritePortrait; }
		}

		private static bool IsPortrait
		{
			// A square screen counts as portrait, since equal sides pass the comparison.
			get { return Screen.height >= Screen.width; }
		}

		public static void Present(FullScreenPromotionAdsViewController controller, ViewPresentation presentation)
		{
			PresentDialog(controller, presentation);
		}

		public override void OnViewDismiss(GameObject view)
		{
			base.OnViewDismiss(view);
			if (shouldUnloadSpriteTextures)
			{
				// The four sprites are checked one by one, so a sprite missing for one orientation
				// is skipped. Only their textures are destroyed, and only after the base dismissal
				// has run.
				foreach (Sprite sprite in new[] { _backgroundSpritePortrait, _closeButtonSpritePortrait, _backgroundSpriteLandscape, _closeButtonSpriteLandscape })
				{
					if (sprite != null)
					{
						Object.Destroy(sprite.texture);
					}
				}
			}
		}
	}

	/// <summary>
	/// The full-screen promotion's art and close button.
	/// </summary>
	public class FullScreenPromotionAdsView : PromotionAdsLauncher, IConfigurable<FullScreenPromotionAdsViewController>
	{
		[SerializeField] private Image _background;
		[SerializeField] private Image _closeButton;

		private FullScreenPromotionAdsViewController _controller;

		public void Configure(FullScreenPromotionAdsViewController controller)
		{
			_controller = controller;
			// The sprites are chosen here, by the screen's orientation at the moment of
			// configuration.
			_background.sprite = controller.BackgroundSprite;
			_closeButton.sprite = controller.CloseButtonSprite;
		}

		public void OnAdTapped()
		{
			// This depends on Configure having run first, because _controller is null until then.
			LaunchOrInstall(_controller.Data.AppHandler, _controller.Data.InstallUrl);
		}

		public void OnCloseTapped()
		{
			_controller.Dismiss();
		}
	}
}
