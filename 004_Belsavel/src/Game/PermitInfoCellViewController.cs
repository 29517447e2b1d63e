/*
 * Shows one permit in the permit info dialog: its image and either an "xN" count or a missing
 * label. The controller holds the count and image URL set by its caller, loads the prefab under a
 * parent container, and Refresh pushes those values into the view once it exists. Dismiss hands
 * the view back through PrefabLoader and clears it.
 */
using UnityEngine;
using Belsavel.UI;
using Belsavel.Core;

namespace Belsavel.Game
{
    public class PermitInfoCellViewConfig
    {
        public string imageUrl;
        public int count;
    }

    //---------------------------------------------------------------------------------------------------
    //view
    //---------------------------------------------------------------------------------------------------
    public class PermitInfoCellView : MonoBehaviour, IConfigurable<PermitInfoCellViewConfig>
    {
        [SerializeField] private UnityEngine.UI.Image _permitImage;
        [SerializeField] private FontController _positivePermitCountLabel;
        [SerializeField] private FontController _missingPermitCountLabel;
        
        public void Configure(PermitInfoCellViewConfig config)
        {
            _permitImage.AsyncLoadSprite(config.imageUrl);

            // Only a count above zero counts as having permits; 0 shows the missing label and 12
            // shows "x12".
            var hasPermits = config.count > 0;
            _positivePermitCountLabel.gameObject.SetActive(hasPermits);
            _missingPermitCountLabel.gameObject.SetActive(!hasPermits);
            
            if(hasPermits)
            {
                // Text is set only when the positive label is visible, so a hidden label keeps its
                // old text.
                _positivePermitCountLabel.text = "x" + config.count.ToString ("n0");
            }
        }
    }

    //---------------------------------------------------------------------------------------------------
    //view controller
    //---------------------------------------------------------------------------------------------------
    public class PermitInfoCellViewController : IPoolableViewController
    {
        private const string kPrefabName = "PermitInfoCell";

        //input
        private RectTransform _parentContainer;

        //member
        private PermitInfoCellView _infoCellView;

        public PermitInfoCellViewController(RectTransform parentContainer)
        {
            _parentContainer = parentContainer;
        }

        /// <summary>
        /// Setting these does not update the view; the caller must call Refresh afterwards.
        /// </summary>
        public int BusinessPermitCount { get; set; }
        public string BusinessPermitUrl { get; set; }

        public void Present()
        {
            ShowView();
        }

        public void Refresh()
        {
            // Before the prefab loads this does nothing; the load callback calls Refresh, so
            // values set earlier still appear.
            if(_infoCellView != null)
            {
                _infoCellView.Configure(new PermitInfoCellViewConfig{
                    imageUrl = BusinessPermitUrl,
                    count = BusinessPermitCount, 
                });
            }
        }

        public void Dismiss()
        {
            // The null check and reset make a second Dismiss a no-op.
            if(_infoCellView != null)
            {
                PrefabLoader.DestroyObject(_infoCellView.gameObject, kPrefabName, 5);
                _infoCellView = null;
            }
        }

        void ShowView()
        {
            PrefabLoader.InstantiateOnObject(_parentContainer.gameObject, kPrefabName, delegate(GameObject obj) 
            {
                _infoCellView = obj.GetComponent<PermitInfoCellView>();
                Refresh();
            });
        }
    }
}
