using System;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Events;
using Belsavel.Game.Items;
using Belsavel.GameModes;
using Belsavel.Items;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// Drives the HUD: the view shows the user's coins, gems, tickets, population, mastery stars,
	/// goods storage and city hall level as the models change them, plays the layout of the
	/// current HUDStack state, and its buttons open the screens they name.
	/// </summary>
	public class HUDViewController : IEventListener<UpgradeItemEvent>
	{
		private readonly HUDView _view;
		private readonly QuestStatusIndicatorModel _questStatusIndicatorModel = new QuestStatusIndicatorModel();

		public HUDViewController(HUDView view)
		{
			_view = view;
		}

		/// <summary>
		/// Shows the HUD in its idle layout and follows the models until dismissed.
		/// </summary>
		public void Present()
		{
			HUDStack.Instance.Initialize(HUDStack.State.Idle);
			HUDStack.Instance.Initialize(HUDStack.WorldEventState.Hidden);
			HUDStack.Instance.RegisterListener<HUDStack.State>(HandleStateStackChanged);
			HUDStack.Instance.RegisterListener<HUDStack.WorldEventState>(HandleWorldEventStateStackChanged);
			UserInfo.OnUserInfoChanged += HandleUserInfoChanged;
			AppUserInfo.OnAppUserInfoChanged += HandleAppUserInfoChanged;
			DisplayValueManager.RegisterOnValueChanged<int>(DisplayValueManager.kCashKey, HandleCashChanged);
			DisplayValueManager.RegisterOnValueChanged<int>(AppDisplayValueManager.kBoardwalkTicketsKey, HandleTicketsChanged);
			DisplayValueManager.RegisterOnValueChanged<int>(AppDisplayValueManager.kMasteryStarsKey, HandleMasteryChanged);
			DisplayValueManager.RegisterOnValueChanged<int>(AppDisplayValueManager.kBaseGoodsStorageKey, HandleGoodsStorageChanged);
			BoardManager.OnCellAddedToBoard += HandleCellsChanged;
			BoardManager.OnCellRemovedFromBoard += HandleCellsChanged;
			ContainerEditMode.ContainerModeChanged += HandleContainerModeChanged;
			GameMode.DidEnterGameModeEvent += HandleDidEnterGameMode;
			GameMode.DidLeaveGameModeEvent += HandleDidLeaveGameMode;
			AttachToEvents();
			_view.Configure(this);
			HandleStateStackChanged(ListenerStackActionType.Push, 0);
			HandleWorldEventStateStackChanged(ListenerStackActionType.Push, 0);
		}

		public void Dismiss()
		{
			if (HUDStack.IsInstantiated())
			{
				HUDStack.Instance.UnregisterListener<HUDStack.State>(HandleStateStackChanged);
				HUDStack.Instance.UnregisterListener<HUDStack.WorldEventState>(HandleWorldEventStateStackChanged);
			}
			UserInfo.OnUserInfoChanged -= HandleUserInfoChanged;
			AppUserInfo.OnAppUserInfoChanged -= HandleAppUserInfoChanged;
			DisplayValueManager.UnregisterOnValueChanged<int>(DisplayValueManager.kCashKey, HandleCashChanged);
			DisplayValueManager.UnregisterOnValueChanged<int>(AppDisplayValueManager.kBoardwalkTicketsKey, HandleTicketsChanged);
			DisplayValueManager.UnregisterOnValueChanged<int>(AppDisplayValueManager.kMasteryStarsKey, HandleMasteryChanged);
			DisplayValueManager.UnregisterOnValueChanged<int>(AppDisplayValueManager.kBaseGoodsStorageKey, HandleGoodsStorageChanged);
			BoardManager.OnCellAddedToBoard -= HandleCellsChanged;
			BoardManager.OnCellRemovedFromBoard -= HandleCellsChanged;
			ContainerEditMode.ContainerModeChanged -= HandleContainerModeChanged;
			GameMode.DidEnterGameModeEvent -= HandleDidEnterGameMode;
			GameMode.DidLeaveGameModeEvent -= HandleDidLeaveGameMode;
			DetachFromEvents();
		}

		#region Values

		public int GetCashAmount()
		{
			return DisplayValueManager.GetDisplayValue<int>(DisplayValueManager.kCashKey);
		}

		public int GetFavorAmount()
		{
			return UserInfo.Instance.FavorAmount;
		}

		public int GetBoardwalkTicketsAmount()
		{
			return DisplayValueManager.GetDisplayValue<int>(AppDisplayValueManager.kBoardwalkTicketsKey);
		}

		public int GetPopulation()
		{
			return AppItemSummaries.Instance.Population.TotalValue;
		}

		/// <summary>
		/// The population the next city hall level asks for; the current one at the last level.
		/// </summary>
		public int GetPopulationNeeded()
		{
			CityHallLevelMessage nextLevel = NextCityHallLevel;
			return nextLevel == null ? GetPopulation() : nextLevel.requiredPopulation;
		}

		public float GetPopulationProgress()
		{
			return Progress(GetPopulation(), GetPopulationNeeded());
		}

		public int GetMastery()
		{
			return DisplayValueManager.GetDisplayValue<int>(AppDisplayValueManager.kMasteryStarsKey);
		}

		public int GetMasteryNeeded()
		{
			CityHallLevelMessage nextLevel = NextCityHallLevel;
			return nextLevel == null ? GetMastery() : nextLevel.requiredMasteryStars;
		}

		public float GetMasteryProgress()
		{
			return Progress(GetMastery(), GetMasteryNeeded());
		}

		/// <summary>
		/// Both bars are full once the next city hall level's population and mastery are met.
		/// </summary>
		public HUDProgressBarAnimationState GetProgressBarsAnimationState()
		{
			return GetPopulationProgress() >= 1 && GetMasteryProgress() >= 1 ? HUDProgressBarAnimationState.Full : HUDProgressBarAnimationState.Filling;
		}

		public int GetLevelNumber()
		{
			return AppUserInfo.Instance.CityHallLevel;
		}

		public int GetGoodsStorageCount()
		{
			return DisplayValueManager.GetDisplayValue<int>(AppDisplayValueManager.kBaseGoodsStorageKey);
		}

		public int GetGoodsStorageCapacity()
		{
			RawGoodsStorageCellBehaviour storage = RawGoodsStorageCellBehaviour.GetDefaultCellBehaviour();
			return storage == null ? 0 : storage.GetCapacity();
		}

		/// <summary>
		/// The buildings of the kind the container mode groups that stand on the board.
		/// </summary>
		public int GetContainerStorageCount()
		{
			return AppBoard.Instance.Cells.Select(cell => ItemFactory.LoadById<IAppItem>(cell.BaseCell.itemId))
				.Count(item => (IsHouseContainerEditMode() && item.IsHouse) || (IsBusinessContainerEditMode() && item.IsBusiness));
		}

		/// <summary>
		/// The container slots open on the board's buildings.
		/// </summary>
		public int GetContainerCapacity()
		{
			return AppBoard.Instance.Cells.Select(cell => ItemFactory.LoadById<AppItem>(cell.BaseCell.itemId).Message)
				.Sum(message => message == null ? 0 : message.initialUnlockedContainerSlots);
		}

		public bool IsHouseContainerEditMode()
		{
			return GameMode.IsActive(typeof(HouseContainerEditMode)) || GameMode.IsActive(typeof(CombinedContainerEditMode));
		}

		public bool IsBusinessContainerEditMode()
		{
			return GameMode.IsActive(typeof(BusinessContainerEditMode)) || GameMode.IsActive(typeof(CombinedContainerEditMode));
		}

		/// <summary>
		/// No social network is signed in to here, so the connect button shows, with the first
		/// sign-in's gems when there are any.
		/// </summary>
		public bool ShouldDisplaySocialConnectedWithoutReward
		{
			get { return AppConstants.Instance.FacebookInitialLoginBonusFavor <= 0; }
		}

		public bool ShouldDisplaySocialConnectedWithReward
		{
			get { return !ShouldDisplaySocialConnectedWithoutReward; }
		}

		/// <summary>
		/// The game has no message centre.
		/// </summary>
		public bool ShouldDisplayMessageCenter
		{
			get { return false; }
		}

		public bool ShouldDisplayMessageCenterNotification
		{
			get { return false; }
		}

		public int MessageCenterCount
		{
			get { return 0; }
		}

		public QuestStatusIndicatorModel.QuestStatus QuestStatus
		{
			get { return _questStatusIndicatorModel.CurrentQuestStatus; }
		}

		public bool ShouldShowQuestArrow()
		{
			return QuestStatus != QuestStatusIndicatorModel.QuestStatus.None;
		}

		public int GetNewQuestCount()
		{
			return _questStatusIndicatorModel.NewQuestCount;
		}

		/// <summary>
		/// The arrow shows once for the status it pointed at.
		/// </summary>
		public void OnArrowCompletePlaying()
		{
			_questStatusIndicatorModel.Clear();
		}

		private static CityHallLevelMessage NextCityHallLevel
		{
			get { return CityHallLevelList.Instance.LoadLevelInfoById(AppUserInfo.Instance.CityHallLevel + 1); }
		}

		private static float Progress(int value, int needed)
		{
			return needed <= 0 ? 1 : Mathf.Clamp01((float)value / needed);
		}

		#endregion

		#region Buttons

		public void OpenCityHallDialog()
		{
			CityHallCellBehaviour cityHall = UnityEngine.Object.FindObjectOfType<CityHallCellBehaviour>();
			if (cityHall != null)
			{
				CityHallViewController.Present(new CityHallViewController(cityHall), ViewPresentation.Immediate);
			}
		}

		public void OpenCoinShopDialog()
		{
			CurrencyShopViewController.Present(new CurrencyShopViewController(), ViewPresentation.Immediate);
		}

		public void OpenGemShopDialog()
		{
			CurrencyShopViewController.Present(new CurrencyShopViewController(), ViewPresentation.Immediate);
		}

		public void OpenSocialGiftDialog()
		{
			SocialGiftViewController.Present(new SocialGiftViewController(), ViewPresentation.Immediate);
		}

		public void OpenNeighborDialog()
		{
			NeighborViewController.Present(new NeighborViewController(), ViewPresentation.Immediate);
		}

		public void OpenSettingsDialog()
		{
			SettingsViewController.Present(new SettingsViewController(), ViewPresentation.Immediate);
		}

		/// <summary>
		/// No social network sign-in is served here: the user stays signed out.
		/// </summary>
		public void FBLogin()
		{
			UnityEngine.Debug.Log("Social sign-in is not available; the user stays signed out");
		}

		/// <summary>
		/// Opens the quest screen; opening the quests clears what the quest indicator showed.
		/// </summary>
		public void OpenQuestDialog()
		{
			_questStatusIndicatorModel.Clear();
			_view.RefreshQuestStatusIndicator();
			AppQuestUtils.EntryChannel = "HUD";
			QuestUIManager.Instance.ShowQuestUI();
		}

		public void OnBaseGoodsPressed()
		{
			RawGoodsStorageCellBehaviour storage = RawGoodsStorageCellBehaviour.GetDefaultCellBehaviour();
			if (storage != null)
			{
				StorageViewController.Present(new StorageViewController(storage), ViewPresentation.Immediate);
			}
		}

		public void OpenCraftingStorageDialog()
		{
			StorageViewController.DisplayDefaultViewController();
		}

		/// <summary>
		/// Leaving road edit mode takes its HUD state away.
		/// </summary>
		public void ExitRoadEditMode()
		{
			GameModeManager.Instance.EnableGameMode<LocalBoardMode>();
		}

		public void ExitContainerMode()
		{
			HUDStack.Instance.Remove(HUDStack.State.ContainerMode);
			GameModeManager.Instance.EnableGameMode<LocalBoardMode>();
		}

		#endregion

		#region Listeners

		private void HandleStateStackChanged(ListenerStackActionType action, int index)
		{
			_view.RefreshAnimationState(typeof(HUDStack.State));
		}

		private void HandleWorldEventStateStackChanged(ListenerStackActionType action, int index)
		{
			_view.RefreshAnimationState(typeof(HUDStack.WorldEventState));
		}

		private void HandleUserInfoChanged(UserInfo.UserInfoKeyType key)
		{
			if (key == UserInfo.UserInfoKeyType.FavorAmount)
			{
				_view.RefreshFavor();
			}
		}

		private void HandleAppUserInfoChanged(AppUserInfo.AppUserInfoKeyType key)
		{
			_view.RefreshCityHallLevel();
			_view.RefreshPopulation();
			_view.RefreshMastery();
		}

		private void HandleCashChanged(bool adjusted)
		{
			_view.RefreshCash();
		}

		private void HandleTicketsChanged(bool adjusted)
		{
			_view.RefreshBoardwalkTickets();
		}

		private void HandleMasteryChanged(bool adjusted)
		{
			_view.RefreshMastery();
		}

		private void HandleGoodsStorageChanged(bool adjusted)
		{
			_view.RefreshGoodsStorage();
		}

		private void HandleCellsChanged(Cell cell)
		{
			_view.RefreshPopulation();
		}

		private void HandleContainerModeChanged(ContainerEditMode.ContainerMode mode)
		{
			_view.RefreshContainerCapacity();
		}

		/// <summary>
		/// The HUD shows road edit mode's state while the mode is on.
		/// </summary>
		private void HandleDidEnterGameMode(Type modeType)
		{
			if (modeType == typeof(RoadEditMode))
			{
				HUDStack.Instance.Push(HUDStack.State.RoadEditMode);
			}
		}

		private void HandleDidLeaveGameMode(Type modeType)
		{
			if (modeType == typeof(RoadEditMode))
			{
				HUDStack.Instance.Remove(HUDStack.State.RoadEditMode);
			}
		}

		/// <summary>
		/// An upgraded building may house more people or store more goods.
		/// </summary>
		public void OnEventReceived(UpgradeItemEvent eventReceived)
		{
			_view.RefreshPopulation();
			_view.RefreshGoodsStorage();
		}

		public void AttachToEvents()
		{
			EventManager.AttachListener(this);
		}

		public void DetachFromEvents()
		{
			EventManager.DetachListener(this);
		}

		#endregion
	}

	public enum HUDProgressBarAnimationState
	{
		Filling,
		Full
	}

	/// <summary>
	/// A HUD progress bar's animation: filling, or full once its goal is met.
	/// </summary>
	public class HUDProgressBarAnimation : MonoBehaviour
	{
		public HUDProgressBarAnimationState State { get; set; }
	}
}
