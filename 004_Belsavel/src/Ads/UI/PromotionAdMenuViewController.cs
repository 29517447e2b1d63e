using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Ads.UI
{
	/// <summary>
	/// The menu of the studio's other apps, opened by the logo button: a row for each app of the
	/// promotion's menu, whose button plays the app when it is installed and installs it otherwise.
	/// </summary>
	public class PromotionAdMenuViewController : DialogViewController<PromotionAdMenuViewController>, IVerticalTableViewDataSource
	{
		private const string kRowPrefabName = "PromotionAdMenuRow";

		/// <summary>
		/// What a row shows: its app, whether the app is installed (or known to be installed by the
		/// user), and its icon once loaded.
		/// </summary>
		public class PromotionAdMenuRowViewConfig
		{
			public PromotionAdMenuItem adItem;
			public bool installed;
			public bool appInstalledByUser;
			public Sprite sprite;
			public PromotionAdMenuViewController controller;
		}

		/// <summary>
		/// The size of a row, as the menu's view lays them out.
		/// </summary>
		public Vector2 cellSize;

		private readonly List<PromotionAdMenuRowViewConfig> _rowConfigs;

		public PromotionAdMenuViewController() : base("PromotionAdMenuDialog")
		{
			PromotionAds promotionAds = GameContextModel<PromotionAdsMessage, PromotionAds>.Instance;
			List<PromotionAdMenuItem> items = promotionAds.HasMenu ? promotionAds.Menu.Items : new List<PromotionAdMenuItem>();
			_rowConfigs = items.Select(item => new PromotionAdMenuRowViewConfig { adItem = item, controller = this }).ToList();
		}

		public static void Present(PromotionAdMenuViewController controller, ViewPresentation presentation)
		{
			PresentDialog(controller, presentation);
		}

		public int NumberOfRows()
		{
			return _rowConfigs.Count;
		}

		public string PrefabNameForRow(int row)
		{
			return kRowPrefabName;
		}

		public Vector2 SizeOfRow(int row)
		{
			return cellSize;
		}

		public void ConfigureRow(GameObject rowObject, int row)
		{
			PromotionAdMenuRowViewConfig config = _rowConfigs[row];
			config.installed = Dialog.GetComponent<PromotionAdsLauncher>().CheckAppInstalled(config.adItem.AppHandler, false);
			rowObject.GetComponent<PromotionAdMenuRowView>().Configure(config);
		}

		/// <summary>
		/// Plays the app, or takes the user to install it; the menu closes.
		/// </summary>
		public void LaunchOrInstall(PromotionAdMenuItem adItem)
		{
			Dialog.GetComponent<PromotionAdsLauncher>().LaunchOrInstall(adItem.AppHandler, adItem.InstallUrl);
		}
	}
}
