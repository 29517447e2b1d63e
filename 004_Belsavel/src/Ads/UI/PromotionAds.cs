using System.Collections.Generic;
using System.IO;
using System.Linq;
using Belsavel.Core;

namespace Belsavel.Ads.UI
{
	/// <summary>
	/// The cross-promotion of the studio's other apps ("PromotionAds"): the "news" icon, the dialog
	/// shown after login and the menu of the logo button, each there only when the server sends it.
	/// </summary>
	public class PromotionAds : GameContextModel<PromotionAdsMessage, PromotionAds>
	{
		public bool HasIcon
		{
			get { return Data.icon != null && !string.IsNullOrEmpty(Data.icon.imageUrl); }
		}

		public PromotionAdIcon Icon
		{
			get { return HasIcon ? new PromotionAdIcon(Data.icon) : null; }
		}

		public bool HasDialog
		{
			get { return Data.dialog != null; }
		}

		public PromotionAdDialog Dialog
		{
			get { return HasDialog ? new PromotionAdDialog(Data.dialog) : null; }
		}

		public bool HasMenu
		{
			get { return Data.menu != null && Data.menu.animationFrames != null; }
		}

		public PromotionAdMenu Menu
		{
			get { return HasMenu ? new PromotionAdMenu(Data.menu) : null; }
		}

		/// <summary>
		/// The address of an image; one given as a path is on the content server.
		/// </summary>
		internal static string ContentUrl(string imageUrl)
		{
			return imageUrl.Contains("://") ? imageUrl : Path.Combine(DownloadManager.Instance.BaseUrl, imageUrl);
		}
	}

	/// <summary>
	/// The "news" icon: its image and the promotion it opens (none when null).
	/// </summary>
	public class PromotionAdIcon
	{
		private readonly PromotionAdIconMessage _message;

		public PromotionAdIcon(PromotionAdIconMessage message)
		{
			_message = message;
		}

		public string ImageUrl
		{
			get { return PromotionAds.ContentUrl(_message.imageUrl); }
		}

		public PromotionAdDialog Dialog
		{
			get { return _message.dialog != null ? new PromotionAdDialog(_message.dialog) : null; }
		}
	}

	/// <summary>
	/// A full-screen promotion: the app it launches (its package) or the address it is installed
	/// from, and its art for each orientation (paths on the content server).
	/// </summary>
	public class PromotionAdDialog
	{
		private readonly PromotionAdDialogMessage _message;

		public PromotionAdDialog(PromotionAdDialogMessage message)
		{
			_message = message;
		}

		public string AppHandler { get { return _message.appHandler; } }
		public string InstallUrl { get { return _message.installUrl; } }
		public string BackgroundImageUrlPortrait { get { return _message.backgroundImageUrlPortrait; } }
		public string CloseButtonImageUrlPortrait { get { return _message.closeButtonImageUrlPortrait; } }
		public string BackgroundImageUrlLandscape { get { return _message.backgroundImageUrlLandscape; } }
		public string CloseButtonImageUrlLandscape { get { return _message.closeButtonImageUrlLandscape; } }
	}

	/// <summary>
	/// The menu of the studio's other apps: the frames of the animated logo button (paths on the
	/// content server) and its rows.
	/// </summary>
	public class PromotionAdMenu
	{
		private readonly PromotionAdMenuMessage _message;

		public PromotionAdMenu(PromotionAdMenuMessage message)
		{
			_message = message;
			Items = message.items.Select(item => new PromotionAdMenuItem(item)).ToList();
		}

		public string[] AnimationFrames { get { return _message.animationFrames; } }
		public float NextFrameInterval { get { return _message.nextFrameInterval; } }
		public int AnimationRepeatDelay { get { return _message.animationRepeatDelay; } }
		public List<PromotionAdMenuItem> Items { get; private set; }
	}

	/// <summary>
	/// A row of the menu: an app with its icon, and the texts of its button for playing it once
	/// installed or installing it.
	/// </summary>
	public class PromotionAdMenuItem
	{
		private readonly PromotionAdMenuItemMessage _message;

		public PromotionAdMenuItem(PromotionAdMenuItemMessage message)
		{
			_message = message;
		}

		public string Title { get { return _message.title; } }
		public string Description { get { return _message.description; } }
		public string IconImageUrl { get { return PromotionAds.ContentUrl(_message.iconImageUrl); } }
		public string InstallButtonText { get { return _message.installButtonText; } }
		public string PlayButtonText { get { return _message.playButtonText; } }
		public string AppHandler { get { return _message.appHandler; } }
		public string InstallUrl { get { return _message.installUrl; } }
	}
}
