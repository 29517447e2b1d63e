using Belsavel.Core;
using Belsavel.Game.WorldEvent;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// The HUD's market button; its permit icon is where earned permits fly to.
	/// </summary>
	public class HUDShopButtonContainer : MonoBehaviour
	{
		[SerializeField] private RectTransform _permitIcon;

		private void Awake()
		{
			Registry<RectTransform>.Instance.Register(ShopViewController.kPermitTargetTransform, _permitIcon);
		}

		private void OnDestroy()
		{
			Registry<RectTransform>.Instance.Unregister(ShopViewController.kPermitTargetTransform, _permitIcon);
		}

		public void OnShopButtonPressed()
		{
			ShopViewController.Instance.Setup();
			ShopViewController.Instance.Present(ViewPresentation.Immediate);
		}
	}

	/// <summary>
	/// The world event's part of the HUD, shown and hidden through the HUD's world event states:
	/// it shows while the world event runs (from its start until its last threshold is reached or
	/// it ends), and the event's manager hears whether it shows, as its badges show only then.
	/// </summary>
	public class WorldEventHUDContainer : MonoBehaviour
	{
		private bool _isShown;

		private void Update()
		{
			if (AppWorldEventManagerFactory.GetAppWorldEventManager().CanCollectDoobers != _isShown)
			{
				Show(!_isShown);
			}
		}

		private void OnDestroy()
		{
			if (_isShown)
			{
				Show(false);
			}
		}

		private void Show(bool show)
		{
			_isShown = show;
			AppWorldEventManagerFactory.GetAppWorldEventManager().IsVisible = show;
			if (show)
			{
				HUDStack.Instance.Push(HUDStack.WorldEventState.Visible);
			}
			else if (HUDStack.IsInstantiated())
			{
				HUDStack.Instance.Remove(HUDStack.WorldEventState.Visible);
			}
		}
	}

	/// <summary>
	/// Explains laying roads.
	/// </summary>
	public class RoadEditInfoViewController : DialogViewController<RoadEditInfoViewController>
	{
		public RoadEditInfoViewController() : base("RoadEditInfoDialog")
		{
		}

		public static void Present(RoadEditInfoViewController controller, ViewPresentation presentation)
		{
			PresentDialog(controller, presentation);
		}
	}

	/// <summary>
	/// The gifts the user's friends sent.
	/// </summary>
	public class SocialGiftViewController : DialogViewController<SocialGiftViewController>
	{
		public SocialGiftViewController() : base("SocialGiftDialog")
		{
		}

		public static void Present(SocialGiftViewController controller, ViewPresentation presentation)
		{
			PresentDialog(controller, presentation);
		}
	}

	/// <summary>
	/// The user's neighbours, whose towns can be visited.
	/// </summary>
	public class NeighborViewController : DialogViewController<NeighborViewController>
	{
		public NeighborViewController() : base("NeighborDialog")
		{
		}

		public static void Present(NeighborViewController controller, ViewPresentation presentation)
		{
			PresentDialog(controller, presentation);
		}
	}

	/// <summary>
	/// The game's settings.
	/// </summary>
	public class SettingsViewController : DialogViewController<SettingsViewController>
	{
		public SettingsViewController() : base("SettingsDialog")
		{
		}

		public static void Present(SettingsViewController controller, ViewPresentation presentation)
		{
			PresentDialog(controller, presentation);
		}
	}
}
