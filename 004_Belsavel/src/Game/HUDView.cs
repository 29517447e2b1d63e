/*
 * Shows the player's resource counts, progress bars, quest arrow, social buttons and container
 * capacity on the HUD, and passes button presses on to a HUDViewController. Configure has to run
 * before any Refresh method, since each one reads its values from the stored controller. Configure
 * stores the controller and calls Refresh, which updates everything except container capacity.
 * Awake registers several RectTransforms under string keys in a shared registry for other code to
 * find, and OnDestroy removes the same pairs. RefreshAnimationState reads the top state of a
 * HUDStack category and fires its name as an animator trigger at the end of the frame.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System;
using Belsavel.UI;

using Belsavel.Game;
using Belsavel.Core;
using Belsavel.Game.WorldEvent;
using System.Collections.Generic;

namespace Belsavel.Game
{
public class HUDView : MonoBehaviour, IConfigurable<HUDViewController>
{
    private const string kAnimatorStateMarketBusiness = "MarketBusiness";

    //-----------------Coins -----------------
    [Header("Coins")]
    [SerializeField]
    private FontController _coinLabel;
    [SerializeField]
    private RectTransform _coinImageRectTransform;

    //-----------------Gems-----------------
    [Header("Gems")]
    [SerializeField]
    private FontController _gemLabel;
    [SerializeField]
    private RectTransform _gemImageRectTransform;

    //-----------------Boardwalk Tickets-----------------
    [Header("Boardwalk Tickets")]
    [SerializeField]
    private FontController _boardwalkTicketLabel;
    [SerializeField]
    private RectTransform _boardwalkTicketRectTransform;

    //---------------Management Mastery-------------
    [Header("Mastery Stars")]
    [SerializeField]
    private FontController _masteryLabel;
    [SerializeField]
    private Slider _masteryProgressBar;
    [SerializeField]
    private RectTransform _masteryStarImage;
    [SerializeField]
    private HUDProgressBarAnimation _masteryAnimation;
    
    //----------------Goods Storage----------------
    [Header("Goods Storage")]
    [SerializeField]
    private FontController _goodsStorageLabel;
    [SerializeField]
    private Slider _goodsStorageProgressBar;
    [SerializeField]
    private RectTransform _goodsStorageImage;

    //--------------Population -------------
    [Header("Population")]
    [SerializeField]
    private FontController _populationLabel;
    [SerializeField]
    private Slider _populationProgressBar;
    [SerializeField]
    private RectTransform _populationImage;
    [SerializeField]
    private HUDProgressBarAnimation _populationAnimation;

    //--------------City Hall Level-------------
    [Header("City Hall Level")]
    [SerializeField]
    private FontController _cityHallLevelText;

    //-----------------Arrow-----------------
    [Header("Quest")]
    [SerializeField]
    private TweenController _questArrowTweenController;
    [SerializeField]
    private GameObject _questProgressArrow;
    [SerializeField]
    private GameObject _questNewArrow;
    [SerializeField]
    private GameObject _questNewBadge;
    [SerializeField]
    private FontController _questNewLabel;
    
    //-------------------Social--------------------
    [Header("Social")]
    [SerializeField]
    private GameObject _socialConnectButton;
    [SerializeField]
    private GameObject _socialConnectButtonWithReward;
    [SerializeField]
    private FontController _socialConnectButtonRewardText;
    [SerializeField]
    private GameObject _messageCenterButton;
    [SerializeField]
    private GameObject _messageCenterNotification;
    [SerializeField]
    private FontController _messageCenterNotificationText;
    
    //--------------Container Mode -------------
    [Header("Containers")]
    [SerializeField]
    private FontController _containerCapcaityText;
    [SerializeField]
    private GameObject _housingContainerIconGroup;
    [SerializeField]
    private GameObject _businessContainerIconGroup;

    //--------------Shop---------------
    [Header("Shop")]
    [SerializeField]
    private HUDShopButtonContainer _shopButtonContainer;
    public HUDShopButtonContainer ShopButtonContainer
    {
        get { return _shopButtonContainer; }
    }

    //--------------World Event---------------
    [Header("World Event")]
    [SerializeField]
    private WorldEventHUDContainer _worldEventHUDContainer;
    public WorldEventHUDContainer WorldEventHUDContainer
    {
        get { return _worldEventHUDContainer; }
    }

    //--------------MISC---------------
    [Header("Misc")]
    [SerializeField]
    private RectTransform _contextualCellBounds;
    [SerializeField]
    private RectTransform _storageFlyingObjectTarget;
    [SerializeField]
    private ViewManager _hudViewMananger;

    /// <summary>
    /// Holds the pending trigger coroutine for each HUDStack category, so a newer request for the
    /// same category can cancel an older one that has not fired yet.
    /// </summary>
    private Dictionary<Type, Coroutine> _hudStackCoroutines = new Dictionary<Type, Coroutine>();

    /// <summary>
    /// The quest arrow currently shown, or null. It is kept so the next refresh or the tween's
    /// completion callback can hide it.
    /// </summary>
    private GameObject _activeQuestArrow;
    private AnimatorStateMachineAdapter _adapter;
    private HUDViewController _controller;

    public GameObject[] AttachedHUDManagerViews
    {
        get { return _hudViewMananger.GetAttachedViews(); }
    }

    void Awake()
    {
        // The adapter fetched here receives the triggers sent from AsyncRefreshAnimationState.
        _adapter = this.gameObject.GetOrAddComponent<AnimatorStateMachineAdapter>();

        // Each key and object pair registered here is undone by the matching Unregister call in
        // OnDestroy. A key changed in one place has to change in the other too.
        Registry<RectTransform>.Instance.Register("HUD_CONTEXTUAL_CELL_BOUNDS", _contextualCellBounds);
        Registry<RectTransform>.Instance.Register("HUD_CASH_IMAGE", _coinImageRectTransform);
        Registry<RectTransform>.Instance.Register("HUD_GEM_IMAGE", _gemImageRectTransform);
        Registry<RectTransform>.Instance.Register("HUD_BOARDWALK_TICKETS_IMAGE", _boardwalkTicketRectTransform);
        Registry<RectTransform>.Instance.Register("HUD_RAW_GOODS_IMAGE", _goodsStorageImage);
        Registry<RectTransform>.Instance.Register("HUD_MASTERY_STAR_IMAGE", _masteryStarImage);
        Registry<RectTransform>.Instance.Register("HUD_POPULATION_IMAGE", _populationImage);
        Registry<RectTransform>.Instance.Register("HUD_STORAGE_FLYING_OBJECT_TARGET", _storageFlyingObjectTarget);
    }

    void OnDestroy()
    {
        Registry<RectTransform>.Instance.Unregister("HUD_CONTEXTUAL_CELL_BOUNDS", _contextualCellBounds);
        Registry<RectTransform>.Instance.Unregister("HUD_CASH_IMAGE", _coinImageRectTransform);
        Registry<RectTransform>.Instance.Unregister("HUD_GEM_IMAGE", _gemImageRectTransform);
        Registry<RectTransform>.Instance.Unregister("HUD_BOARDWALK_TICKETS_IMAGE", _boardwalkTicketRectTransform);
        Registry<RectTransform>.Instance.Unregister("HUD_RAW_GOODS_IMAGE", _goodsStorageImage);
        Registry<RectTransform>.Instance.Unregister("HUD_MASTERY_STAR_IMAGE", _masteryStarImage);
        Registry<RectTransform>.Instance.Unregister("HUD_POPULATION_IMAGE", _populationImage);
        Registry<RectTransform>.Instance.Unregister("HUD_STORAGE_FLYING_OBJECT_TARGET", _storageFlyingObjectTarget);
    }

    /// <summary>
    /// Must come before any Refresh call, since every Refresh method dereferences _controller.
    /// </summary>
    public void Configure(HUDViewController controller)
    {
        _controller = controller;
        Refresh();
    }

    /// <summary>
    /// RefreshContainerCapacity is not part of this pass and has to be called on its own.
    /// RefreshProgressBarAnimationState runs twice here, once through RefreshPopulation and once
    /// through RefreshMastery.
    /// </summary>
    public void Refresh()
    {
        RefreshCash();
        RefreshFavor();
        RefreshBoardwalkTickets();
        RefreshPopulation();
        RefreshCityHallLevel();
        RefreshMastery();
        RefreshGoodsStorage();
        RefreshQuestStatusIndicator();
        RefreshSocial();
    }

    public void RefreshCash()
    {
        // The n0 format gives group separators and no decimals; for example, 1234567 becomes
        // 1,234,567 under an English culture.
        _coinLabel.text = _controller.GetCashAmount().ToString("n0");
    }

    public void RefreshFavor()
    {
        _gemLabel.text = _controller.GetFavorAmount().ToString("n0");
    }

    public void RefreshBoardwalkTickets()
    {
        _boardwalkTicketLabel.text = _controller.GetBoardwalkTicketsAmount().ToString("n0");
    }

    public void RefreshPopulation()
    {
        float progressPercent = _controller.GetPopulationProgress();
        _populationProgressBar.value = progressPercent;
        // The label shows current over needed, while the slider takes the controller's progress
        // value directly.
        _populationLabel.text = _controller.GetPopulation().FormatInBMK() + " / " + _controller.GetPopulationNeeded().FormatInBMK();
        RefreshProgressBarAnimationState();
    }

    public void RefreshMastery()
    {
        float progressPercent = _controller.GetMasteryProgress();
        _masteryProgressBar.value = progressPercent;
        _masteryLabel.text = _controller.GetMastery().FormatInBMK() + " / " + _controller.GetMasteryNeeded().FormatInBMK();
        RefreshProgressBarAnimationState();
    }

    /// <summary>
    /// Both bars get the same state, so a refresh of either population or mastery updates both
    /// animations.
    /// </summary>
    public void RefreshProgressBarAnimationState()
    {
        var progressBarAnimationState = _controller.GetProgressBarsAnimationState();
        _populationAnimation.State = progressBarAnimationState;
        _masteryAnimation.State = progressBarAnimationState;
    }

    public void RefreshCityHallLevel()
    {
        _cityHallLevelText.text =  _controller.GetLevelNumber().ToString("n0");
    }

    public void RefreshGoodsStorage()
    {
        int quantity = _controller.GetGoodsStorageCount();
        int capacity = _controller.GetGoodsStorageCapacity();

        _goodsStorageLabel.text = string.Format("{0}/{1}", quantity.ToString("n0"), capacity.ToString("n0"));
        // The casts avoid integer division, which would give 0 for any count below capacity. For
        // example, 30 of 120 gives a fill of 0.25 and the label 30/120. A capacity of 0 gives NaN
        // or infinity rather than an exception.
        _goodsStorageProgressBar.value = (float)quantity/(float)capacity;
    }

    /// <summary>
    /// Stops the coroutine still pending for this category, so a trigger queued earlier in the same
    /// frame is dropped. The state name is read now; for example, State.Market gives the trigger
    /// Market.
    /// </summary>
    public void RefreshAnimationState(Type stackType)
    {
        if (_hudStackCoroutines.ContainsKey(stackType))
        {
            StopCoroutine(_hudStackCoroutines[stackType]);
        }
        var stateName = Singleton<HUDStack>.Instance.GetCurrentState(stackType).ToString();
        _hudStackCoroutines[stackType] = StartCoroutine(AsyncRefreshAnimationState(stateName));
    }

    IEnumerator AsyncRefreshAnimationState(string stateName)
    {
        // Waiting until the end of the frame lets several stack changes in one frame end in a
        // single trigger. An empty name sends nothing.
        yield return new WaitForEndOfFrame();
        if (!string.IsNullOrEmpty(stateName))
        {
            _adapter.SetTrigger(stateName);
        }
    }

    public void RefreshSocial()
    {
        // The plain and the reward connect buttons follow separate controller flags. The reward
        // amount comes from the app constants and is written only while the reward button is
        // shown.
        _socialConnectButton.SetActive(_controller.ShouldDisplaySocialConnectedWithoutReward);
        _socialConnectButtonWithReward.SetActive(_controller.ShouldDisplaySocialConnectedWithReward);
        if (_controller.ShouldDisplaySocialConnectedWithReward)
        {
            _socialConnectButtonRewardText.text = GameContextModel<AppConstantsMessage, AppConstants>.Instance.FacebookInitialLoginBonusFavor.ToString("n0");
        }

        _messageCenterButton.SetActive(_controller.ShouldDisplayMessageCenter);

        // The count text is only written while the badge is shown, so a hidden badge may keep an
        // old number.
        if (_controller.ShouldDisplayMessageCenterNotification)
        {
            _messageCenterNotification.SetActive(true);
            _messageCenterNotificationText.text = _controller.MessageCenterCount.ToString();
        }
        else
        {
            _messageCenterNotification.SetActive(false);
        }
    }

    public void RefreshQuestStatusIndicator()
    {
        // Stops the tween and hides the previous arrow before a new one is chosen, so at most one
        // arrow is visible.
        if(_activeQuestArrow != null)
        {
            _questArrowTweenController.Stop();
            _activeQuestArrow.SetActive(false);
        }
        if (_controller.ShouldShowQuestArrow())
        {
            // HasNew picks the new-quest arrow and InProgress the progress arrow; any other status
            // shows no arrow.
            switch (_controller.QuestStatus)
            {
                case QuestStatusIndicatorModel.QuestStatus.HasNew:
                    _activeQuestArrow = _questNewArrow;
                    break;
                case QuestStatusIndicatorModel.QuestStatus.InProgress:
                    _activeQuestArrow = _questProgressArrow;
                    break;
                default:
                    _activeQuestArrow = null;
                    break;
            }

            if(_activeQuestArrow != null)
            {
                _activeQuestArrow.SetActive(true);
                // The one-shot tween calls OnArrowCompletePlaying when it ends, which hides the
                // arrow again.
                _questArrowTweenController.PlayOneShot(OnArrowCompletePlaying);
            }
        }
           
        int questCount = _controller.GetNewQuestCount();
        // The badge does not depend on the arrow: with 3 new quests it shows 3, and with 0 it is
        // hidden.
        if (questCount > 0)
        {
            _questNewBadge.SetActive(true);
            _questNewLabel.text = questCount.ToString("n0");
        }
        else
        {
            _questNewBadge.SetActive(false);
        }
    }

    /// <summary>
    /// Clears _activeQuestArrow so the next RefreshQuestStatusIndicator has nothing to hide, then
    /// tells the controller the arrow has finished.
    /// </summary>
    private void OnArrowCompletePlaying()
    {
        _questArrowTweenController.Stop();
        if(_activeQuestArrow != null)
        {
            _activeQuestArrow.SetActive(false);
            _activeQuestArrow = null;
        }
        _controller.OnArrowCompletePlaying();
    }

    /// <summary>
    /// Uses the same quantity/capacity label format as goods storage, but with no bar. The two icon
    /// groups follow the controller's house and business edit-mode flags separately, so both can be
    /// on or both off.
    /// </summary>
    public void RefreshContainerCapacity()
    {
        int quantity = _controller.GetContainerStorageCount();
        int capacity = _controller.GetContainerCapacity();

        _containerCapcaityText.text = string.Format("{0}/{1}", quantity.ToString("n0"), capacity.ToString("n0"));
        _housingContainerIconGroup.SetActive(_controller.IsHouseContainerEditMode());
        _businessContainerIconGroup.SetActive(_controller.IsBusinessContainerEditMode());
    } 

    //-----------------Button Events-------------------
    public void OnPopulationButtonPressed()
    {
        _controller.OpenCityHallDialog();
    }

    /// <summary>
    /// Like the population and city hall buttons, this opens the city hall dialog.
    /// </summary>
    public void OnMasteryButtonPressed()
    {
        _controller.OpenCityHallDialog();
    }
        
    public void OnCityHallButtonPressed()
    {
        _controller.OpenCityHallDialog();
    }

    public void OnCoinButtonPressed()
    {
        _controller.OpenCoinShopDialog();
    }

    public void OnGemButtonPressed()
    {
        _controller.OpenGemShopDialog();
    }

    public void OnSocialGiftButtonPressed()
    {
        _controller.OpenSocialGiftDialog();
    }

    public void OnNeighborButtonPressed()
    {
        _controller.OpenNeighborDialog();
    }

    public void OnSettingsButtonPressed()
    {
        _controller.OpenSettingsDialog();
    }

    public void OnFBButtonPressed()
    {
        _controller.FBLogin();
    }

    public void OnQuestButtonPressed()
    {
        _questArrowTweenController.ResetController();
        _controller.OpenQuestDialog();
    }

    public void OnBaseGoodsButtonPressed()
    {
        _controller.OnBaseGoodsPressed();
    }

    public void OnCraftingStorageButtonPressed()
    {
        _controller.OpenCraftingStorageDialog();
    }

	public void OnRoadEditModeInfoButtonPressed()
	{
        // Presents the info view immediately and directly, without going through the controller as
        // the other buttons do.
        RoadEditInfoViewController.Present(new RoadEditInfoViewController(), ViewPresentation.Immediate);
	}

	public void OnRoadEditModeConfirmButtonPressed()
	{
		_controller.ExitRoadEditMode();
	}

	public void OnContainerModeConfirmButtonPressed()
	{
		_controller.ExitContainerMode();
	}
}
}
