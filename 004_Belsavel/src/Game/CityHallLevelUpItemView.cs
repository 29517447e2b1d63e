/*
 * Holds the data for one reward row in the city hall level-up list and defines the cell view that
 * displays it. Configure keeps the controller, sets the name and 3D image, shows the quantity
 * label only for quantities above one, and hides the go button while the user is in a tutorial. A
 * tap on the cell reports the cell's Index back to the controller.
 */
using Belsavel.Core;
using Belsavel.Tutorials;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    public class CityHallLevelUpItemViewConfig
    {
        public CityHallLevelUpViewController controller;
        public string prefabName;
        public string itemImagePath;
        public string itemName;
        public int itemQuantity;
    }

    public class CityHallLevelUpItemView : MonoBehaviour, IConfigurable<CityHallLevelUpItemViewConfig>, ICollectionViewElement
    {
        [SerializeField] private FontController _nameText;
        [SerializeField] private FontController _quantityText;
        [SerializeField] private Button _goButton;
        [SerializeField] private UI3DImage _itemImage;

        private CityHallLevelUpViewController _controller;
        public RectTransform ItemImageTransform { get { return _itemImage.transform as RectTransform; } }

        /// <summary>
        /// OnCellTapped passes this value to the controller to identify the row, so it must be
        /// assigned before the cell can be tapped.
        /// </summary>
        public int Index { get; set; }

        public void Configure(CityHallLevelUpItemViewConfig config)
        {
            _controller = config.controller;
            _nameText.text = config.itemName;
            _itemImage.Setup(config.prefabName, config.itemImagePath, true);

            // A quantity of 1 or less hides the label. A quantity of 1500 shows as 1,500 with the
            // n0 format, and the group separator depends on the current culture.
            bool hasQuantity = config.itemQuantity > 1;
            _quantityText.gameObject.SetActive(hasQuantity);
            if (hasQuantity)
            {
                _quantityText.text = config.itemQuantity.ToString("n0");
            }

            _goButton.gameObject.SetActive(!TutorialManager.Instance.IsUserInTutorial());
        }

        public void CleanUp()
        {
            // Releases whatever the image loaded in Setup.
            _itemImage.Cleanup();
        }

        public void OnCellTapped()
        {
            _controller.OnCellTapped(Index);
        }
    }
}
