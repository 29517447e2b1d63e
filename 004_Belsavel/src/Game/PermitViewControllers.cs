/*
 * Shows the dialogs that explain permits and flies earned permits to the market button.
 * PermitNeededViewController carries the missing permit and the business to its view. Its
 * permit-info action closes that dialog and opens a PermitInfoViewController at once. When its
 * dialog loads, PermitInfoViewController fills the view with population progress toward the next
 * city hall level and whether any permit is held. It also feeds a pool of cell controllers, one
 * for each non-universal permit, and clears that pool on dismiss.
 * GameActionShowPermitEarnedFlyingObject sends a flying object from a source transform to a
 * registered target, and in NORMAL mode it adds the permits to the displayed count when the object
 * lands.
 */
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Game.Items;
using Belsavel.Rewards.FlyingObject;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
	/// <summary>
	/// Tells the user a business takes a permit they lack: the permit and how many they hold.
	/// </summary>
	public class PermitNeededView : MonoBehaviour, IConfigurable<PermitNeededViewController>
	{
		[SerializeField] private Image _permitImage;
		[SerializeField] private FontController _permitCountText;
		[SerializeField] private FontController _businessNameText;

		private PermitNeededViewController _controller;

		public void Configure(PermitNeededViewController controller)
		{
			_controller = controller;
			_permitImage.AsyncLoadSprite(controller.Permit.appItem.Thumbnail);
			// Shows the quantity carried by the Permit object, with "n0" grouping.
			_permitCountText.text = controller.Permit.quantity.ToString("n0");
			_businessNameText.text = controller.Item.Item.Name;
		}

		public void OnPermitInfoTapped()
		{
			_controller.OpenPermitInfo();
		}

		public void OnCloseTapped()
		{
			_controller.Dismiss();
		}
	}

	/// <summary>
	/// Uses the "PermitNeededDialog" prefab; Present hands it to the shared dialog presentation.
	/// </summary>
	public class PermitNeededViewController : DialogViewController<PermitNeededViewController>
	{
		public PermitNeededViewController(Permit permit, IAppItem item) : base("PermitNeededDialog")
		{
			Permit = permit;
			Item = item;
		}

		public Permit Permit { get; private set; }

		/// <summary>
		/// The business the permit is needed for.
		/// </summary>
		public IAppItem Item { get; private set; }

		public static void Present(PermitNeededViewController controller, ViewPresentation presentation)
		{
			PresentDialog(controller, presentation);
		}

		public void OpenPermitInfo()
		{
			// Closes this dialog first, then presents a new info dialog immediately.
			Dismiss();
			PermitInfoViewController.Present(new PermitInfoViewController(), ViewPresentation.Immediate);
		}
	}

	/// <summary>
	/// The permits the user holds for each kind of business, and how near the population is to
	/// the next city hall level; the user is sent to fill orders for more.
	/// </summary>
	public class PermitInfoViewController : DialogViewController<PermitInfoViewController>, IViewControllerPoolDelegate<PermitInfoCellViewController>
	{
		private readonly ViewControllerPool<PermitInfoCellViewController> _permitViewControllerPool;
		private PermitInfoView _view;

		public PermitInfoViewController() : base("PermitInfoDialog")
		{
			// The pool asks this controller for PoolCount and uses it to make and configure each
			// cell.
			_permitViewControllerPool = new ViewControllerPool<PermitInfoCellViewController>(this);
		}

		public static void Present(PermitInfoViewController controller, ViewPresentation presentation)
		{
			PresentDialog(controller, presentation);
		}

		/// <summary>
		/// Built again on each read from the catalogue's permits minus the universal ones
		/// (subcategory 0). Pool indices index into this list.
		/// </summary>
		private static List<Permit> BusinessPermits
		{
			get { return PermitManager.Instance.GetAllPermits().Where(permit => !permit.IsUniversal()).ToList(); }
		}

		protected override void HandleDialogLoaded(Dialog dialog)
		{
			int population = AppItemSummaries.Instance.Population.TotalValue;
			// Asks for the level after the current one; when there is none, the unlock target
			// becomes the current population, so progress shows full.
			CityHallLevelMessage nextLevel = CityHallLevelList.Instance.LoadLevelInfoById(AppUserInfo.Instance.CityHallLevel + 1);
			int unlockPopulation = nextLevel == null ? population : nextLevel.requiredPopulation;
			_view = dialog.GetComponent<PermitInfoView>();
			_view.Configure(new PermitInfoViewConfig
			{
				progressToNextUnlock = unlockPopulation <= 0 ? 1 : Mathf.Clamp01((float)population / unlockPopulation),
				currentPopulation = population,
				unlockPopulation = unlockPopulation,
				hasPermits = PermitManager.Instance.GetAllPermits().Exists(permit => PermitManager.Instance.GetPermitOwnedCountForSubCategory(permit.SubCategory) > 0),
				controller = this
			});
		}

		public override void OnViewDismiss(GameObject view)
		{
			// Pooled cells are released before the base dismiss runs.
			_permitViewControllerPool.Clear();
			base.OnViewDismiss(view);
		}

		public void RefreshPermits()
		{
			_permitViewControllerPool.Refresh();
		}

		/// <summary>
		/// Orders fill mastery, which earns permits: the first business on the board is selected.
		/// </summary>
		public void GoToOrder()
		{
			Dismiss();
			// When no business cell is found, the dialog is only closed.
			BusinessCellBehaviour business = Object.FindObjectOfType<BusinessCellBehaviour>();
			if (business != null)
			{
				Belsavel.InputHandling.SelectionManager.Instance.SelectObject(business.gameObject);
			}
		}

		public PermitInfoCellViewController MakePoolableViewController(int index)
		{
			// Cells are placed under the view's PermitContainer, which exists only after
			// HandleDialogLoaded has set _view.
			PermitInfoCellViewController viewController = new PermitInfoCellViewController(_view.PermitContainer);
			ConfigurePoolableViewController(viewController, index);
			return viewController;
		}

		public void ConfigurePoolableViewController(PermitInfoCellViewController viewController, int index)
		{
			Permit permit = BusinessPermits[index];
			// Sums every stored stack of the subcategory's permits, so stacks of 3 and 1 show 4.
			viewController.BusinessPermitCount = PermitManager.Instance.GetPermitOwnedCountForSubCategory(permit.SubCategory);
			viewController.BusinessPermitUrl = permit.appItem.Thumbnail;
		}

		public int PoolCount
		{
			get { return BusinessPermits.Count; }
		}
	}

	/// <summary>
	/// Flies earned permits from where they are shown to the market button's permit icon. With
	/// NORMAL the permits join the count shown once they land; with NEVER the caller shows them.
	/// </summary>
	public class GameActionShowPermitEarnedFlyingObject
	{
		/// <summary>
		/// Prefab used for each flying permit.
		/// </summary>
		public const string kPrefabName = "PermitFlyingObject";

		public enum DisplayAdjustment
		{
			NORMAL,
			NEVER
		}

		private readonly Permit _permit;
		private readonly RectTransform _source;
		private readonly float _duration;
		private readonly float _delay;
		private readonly DisplayAdjustment _displayAdjustment;

		public GameActionShowPermitEarnedFlyingObject(Permit permit, RectTransform source, float duration, float delay, DisplayAdjustment displayAdjustment)
		{
			_permit = permit;
			_source = source;
			_duration = duration;
			_delay = delay;
			_displayAdjustment = displayAdjustment;
		}

		public void Execute()
		{
			// Looked up by name. When it is missing, the target is the source itself, so the
			// objects land where they start.
			RectTransform target = Registry<RectTransform>.Instance.NamedObject(ShopViewController.kPermitTargetTransform);
			var config = new FlyingUIObjectConfig
			{
				prefabName = kPrefabName,
				imageUrl = _permit.appItem.Thumbnail,
				startWorldPosition = _source.position,
				targetWorldPosition = target != null ? target.position : _source.position,
				duration = _duration,
				delay = _delay,
				count = _permit.quantity,
				completionCallback = HandleLanded
			};
			FlyingUIObjectViewController.Present(new FlyingUIObjectViewController(config));
		}

		private void HandleLanded()
		{
			if (_displayAdjustment == DisplayAdjustment.NORMAL)
			{
				// NORMAL raises the displayed permit value by the quantity on landing; NEVER
				// leaves the display to the caller.
				DisplayValueManager.AdjustDisplayValue(AppDisplayValueManager.GetKeyForPermit(_permit), _permit.quantity);
			}
		}
	}
}
