/*
 * Upgrade dialog view and its config. Configure fills the name, info, required level and coin
 * cost, and shows the "enough" indicator for each requirement already met. The upgrade button is
 * enabled only when neither the level nor the coins are missing. The button handlers forward to
 * the controller carried in the config.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.UI;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Items;
using Belsavel.Game.Items;
using Belsavel.Currency;
using Belsavel.Crafting;

namespace Belsavel.Game
{
  public class UpgradeBuildingViewConfig
  {
    public int cityHallLevelNeeded;
    public int coinsNeeded;
    public bool needsCityHallLevel;
    public bool needsCoins;
    public string buildingImagePath;
    public string buildingName;
    public string infoText;
    public UpgradeBuildingViewController controller;
  }

  public class UpgradeBuildingView : MonoBehaviour, IConfigurable<UpgradeBuildingViewConfig>
  {
    [SerializeField]
    private FontController _buildingNameText;
    [SerializeField]
    private FontController _infoText;
    [SerializeField]
    private FontController _cityHallLevelNeededText;
    [SerializeField]
    private FontController _coinsNeededText;
    [SerializeField]
    private GameObject _enoughCityHallLevelView;
    [SerializeField]
    private GameObject _enoughCoinsView;
    [SerializeField]
    private Button _upgradeButton;
    [SerializeField]
    private Image _buildingImage;

    private UpgradeBuildingViewController _controller;

    public void Configure(UpgradeBuildingViewConfig config)
    {
      _controller = config.controller;
      _buildingNameText.text = config.buildingName;
      _infoText.text = config.infoText;
      // "n0" adds group separators and no decimals, so under an English culture 1200 becomes
      // "1,200".
      _cityHallLevelNeededText.text = config.cityHallLevelNeeded.ToString("n0");
      _coinsNeededText.text = Singleton<CurrencyManager>.Instance.FormatCurrencyString(config.coinsNeeded);

      // The flags say what is missing, so each indicator is inverted: needsCoins true hides
      // _enoughCoinsView.
      _enoughCityHallLevelView.SetActive(!config.needsCityHallLevel);
      _enoughCoinsView.SetActive(!config.needsCoins);
      // Example: level met but coins short gives true && false, so the button is disabled.
      _upgradeButton.interactable = !config.needsCityHallLevel && !config.needsCoins;
     
      _buildingImage.AsyncLoadSprite( config.buildingImagePath, null, true, true);
    }

    public void OnUpgradeTapped()
    {      
      // Relies on Configure having stored the controller.
      _controller.OnUpgrade();
    }

    public void OnCloseTapped()
    {
      _controller.CloseDialog();
    }
  }
}
