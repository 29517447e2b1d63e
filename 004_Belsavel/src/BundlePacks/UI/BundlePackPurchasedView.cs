/*
 * Exposes the slots for purchased items in two ways: one container object, or a fixed array of
 * slots read by index.
 */
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.BundlePacks.UI {
    /// <summary>
    /// Encapsulates the view for the purchased 
    /// </summary>
    public class BundlePackPurchasedView : MonoBehaviour {
        #region Inspector
        [SerializeField]
        [Header("Layout group container:")]
        private GameObject _itemContainer;

        [SerializeField]
        [Header("Or specific locations:")]
        private GameObject[] _itemContainers;
        #endregion

        public GameObject ItemContainer {
            get {
                return _itemContainer;
            }
        }

        public GameObject ItemContainerAtIndex(int index) {
            // Yields null when ContainsIndex rejects the index, so callers must handle a missing
            // slot.
            return _itemContainers.ContainsIndex(index) ? _itemContainers[index] : null;
        }
    }
}
