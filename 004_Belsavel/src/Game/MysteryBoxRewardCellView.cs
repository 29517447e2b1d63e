/*
 * Shows one reward cell. Configure loads the reward sprite, sets an "xN" quantity label, hides the
 * starburst and the label, aims the translation tween from the loot drop start point to the
 * image's resting position and plays it once; only when it finishes do the starburst and label
 * appear. Hide and Show switch all three parts together and record the state in IsHidden, which
 * the controller checks before hiding. Taps go straight to the delegate.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine.UI;


namespace Belsavel.Game
{
	public class MysteryBoxRewardCellView : MonoBehaviour, IConfigurable<IMysteryBoxRewardDelegate>
	{
        [SerializeField]
        GameObject  starburstGameObj;
        [SerializeField]
        UnityEngine.UI.Image image;
        [SerializeField]
        FontController quantityLabel;
        [SerializeField]
        TweenBase translationTweenStart;
        [SerializeField]
        TweenController tweenController;
      
        IMysteryBoxRewardDelegate _data;
        bool _isViewHidden = false;

        /// <summary>
        /// Square size taken from the image height alone; an image 120 units high gives (120, 120).
        /// </summary>
        public Vector2 Size { 
            get {
                var height = image.rectTransform.rect.height;
                return new Vector2(height, height);
            } 
        }

        public bool IsHidden 
        {
            get
            {
                return _isViewHidden;
            }
        }

        public void Hide()
        {
            starburstGameObj.SetActive(false);
            image.gameObject.SetActive(false);
            quantityLabel.gameObject.SetActive(false);
            _isViewHidden = true;
        }

        void Show()
        {
            starburstGameObj.SetActive(true);
            image.gameObject.SetActive(true);
            quantityLabel.gameObject.SetActive(true);
            _isViewHidden = false;
        }

        public void Configure(IMysteryBoxRewardDelegate data)
        {
            _data = data;
            // Show runs first so a cell that was hidden earlier becomes visible again, then the
            // starburst and label are switched off until the tween ends.
            Show ();
            image.AsyncLoadSprite(_data.ImageUrl);
            // A quantity of 3 gives the label "x3".
            quantityLabel.text = string.Format ("x{0}", _data.Quantity);
            starburstGameObj.SetActive(false);
            quantityLabel.gameObject.SetActive(false);

            ITargetable<Vector3> tweenTargetStart = translationTweenStart as ITargetable<Vector3>;
            if(tweenTargetStart != null)
            {
                // The world-space start point is converted into the image's local space so the
                // tween's source and target are in the same space.
                tweenTargetStart.Source = image.gameObject.transform.InverseTransformPoint(_data.LootDropStartPos);
            }
            // This is the same tween object as above, so both Source and Target are set on
            // translationTweenStart.
            ITargetable<Vector3> tweenTarget = translationTweenStart as ITargetable<Vector3>;
            if(tweenTarget != null)
            {
                tweenTarget.Target = image.gameObject.transform.localPosition;
            }
            tweenController.PlayOneShot(()=>
            {
                OnAnimationComplete();
            });
        }

        private void OnAnimationComplete()
        {
            starburstGameObj.SetActive(true);
            quantityLabel.gameObject.SetActive(true);
        }

        public void OnTapped()
        {
            // The controller's collect path ignores repeated taps, so tapping again does nothing
            // more.
            _data.OnTapped ();
        }
    }
}
