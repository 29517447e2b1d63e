/*
 * One cell of the permit-earned dialog. The controller loads the prefab under a parent object, and
 * Refresh turns the current Permit into a config (thumbnail, quantity, universal flag) that the
 * view applies. Permit can be reassigned so a pooled controller can show another permit after
 * Refresh. Dismiss hands the view back through PrefabLoader and clears it, so Refresh does nothing
 * until the cell is presented again.
 */
using UnityEngine;
using Belsavel.UI;
using Belsavel.Core;

namespace Belsavel.Game
{
    public class PermitEarnedCellViewConfig
    {
        public PermitEarnedCellViewController controller;
        public string imagePath;
        public int quantity;
        public bool isUniversalPermit;
    }

    public class PermitEarnedCellView : MonoBehaviour, IConfigurable<PermitEarnedCellViewConfig>
    {
        [SerializeField] private UnityEngine.UI.Image _permitImage;
        [SerializeField] private FontController _quantityLabel;
        [SerializeField] private GameObject _universalPermitContainer;

        public UnityEngine.UI.Image PermitImage
        {
            get
            {
                return _permitImage;
            }
        }

        public void Configure(PermitEarnedCellViewConfig config)
        {
            _permitImage.AsyncLoadSprite(config.imagePath);
            // "n0" adds group separators and no decimals, so 1500 shows as "x1,500" under a
            // culture that uses commas.
            _quantityLabel.text = "x" + config.quantity.ToString("n0");
            // The universal badge shows only for universal permits.
            _universalPermitContainer.SetActive(config.isUniversalPermit);
        }
    }

    public class PermitEarnedCellViewController : IPoolableViewController
    {
        private const string kPrefabName = "PermitEarnedCell";

        private GameObject _parentObject = null;
        private PermitEarnedCellView _view = null;

        /// <summary>
        /// Reassigned by the parent's pool delegate; the view changes only on the next Refresh.
        /// </summary>
        public Permit Permit { get; set; }
	
		public RectTransform PermitImageTransform
		{
			get
			{
				// Null until the cell prefab has loaded.
				return _view == null ? null : _view.PermitImage.transform as RectTransform;
			}
		}

        public PermitEarnedCellViewController(Permit permit, GameObject inParent)
        {
            Permit = permit;
            _parentObject = inParent;
        }
        
        public void Present()
        {
            ShowView();
        }

        void ShowView()
        {
            PrefabLoader.InstantiateOnObject(_parentObject, kPrefabName, delegate(GameObject obj) 
            {
                _view = obj.GetComponent<PermitEarnedCellView>();
                Refresh ();
                // The PrefabLoader component is removed from the parent once the cell has been
                // created.
                _parentObject.RemoveComponent<PrefabLoader>();
            });

        }

        /// <summary>
        /// Before the prefab loads this does nothing; the load callback calls Refresh itself, so
        /// the config is applied either way.
        /// </summary>
        public void Refresh()
        {
            if(_view != null)
            {
                _view.Configure(new PermitEarnedCellViewConfig
                {
                    imagePath = Permit.appItem.CellBoardItem.Thumbnail,
                    quantity = Permit.quantity,
                    isUniversalPermit = Permit.IsUniversal(),
                    controller = this,
                });
            }
        }

		public void Dismiss()
		{
			// The null check and reset make a second Dismiss a no-op.
			if(_view != null)
			{
				PrefabLoader.DestroyObject(_view.gameObject, kPrefabName, 5);
				_view = null;
			}
		}
    }
}
