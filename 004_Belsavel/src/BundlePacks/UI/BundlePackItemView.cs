/*
 * Fills one item cell of a bundle pack from a config that holds the item and its controller.
 * Configure copies the item's image prefab name, fallback sprite, quantity text and name text onto
 * whichever icon and labels are assigned, and keeps the controller so that a press reaches it.
 * Cleanup releases the icon.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.BundlePacks.UI {
    public class BundlePackItemViewConfig {
        public IBundlePackItem bundlePackItem;
        public BundlePackItemViewController controller;
    }

    public class BundlePackItemView : MonoBehaviour, IConfigurable<BundlePackItemViewConfig> {
        [SerializeField]
        private UI3DImage _icon;

        [SerializeField]
        private FontController _quantityLabel;

        [SerializeField]
        private FontController _nameLabel;

        private BundlePackItemViewController _controller;

        public void Configure(BundlePackItemViewConfig config) {
            var item = config.bundlePackItem;
            if (_icon != null) {
                _icon.Setup(item.ImagePrefabName, item.FallbackSprite, true);
            }
            if (_quantityLabel != null) {
                _quantityLabel.text = item.QuantityLabelText;
            }
            if (_nameLabel != null) {
                _nameLabel.text = item.NameLabelText;
            }
            _controller = config.controller;
        }

        public void Cleanup() {
            if (_icon != null) {
                _icon.Cleanup();
            }
        }

        /// <summary>
        /// Configure must run first, because the controller is null until then.
        /// </summary>
        public void OnItemPressed() {
            _controller.OnItemPressed();
        }
    }
}
