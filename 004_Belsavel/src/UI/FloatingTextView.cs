/*
 * Shows a floating text, plus a currency image when the controller gives one, then plays a
 * one-shot tween and asks the controller to dismiss it once the tween ends. Pooling calls OnStore,
 * which drops the controller until the next Configure.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;

namespace Belsavel.UI
{
    public class FloatingTextView : MonoBehaviour, IRecyclable, IConfigurable<IFloatingTextViewController>
    {
        [SerializeField] private FontController _floatingText;
        [SerializeField] private Image _floatingCurrencyImage;
        [SerializeField] private TweenController _tweenController;

        private IFloatingTextViewController _controller;
        
        public void Configure(IFloatingTextViewController controller)
        {
            _controller = controller;

            _floatingText.text = controller.Text;

            if (controller.Image != null)
            {
                _floatingCurrencyImage.AsyncLoadSprite(controller.Image, (Action<bool>)null, true, true);
            }
            
            // The view never removes itself; dismissal is left to the controller at the tween's
            // end.
            _tweenController.PlayOneShot(() => { _controller.DismissFloatingText(); });
        }

        public void OnReuse()
        {
        }

        public void OnStore()
        {
            // A stored view keeps no link to its last controller.
            _controller = null;
        }
    }
}
