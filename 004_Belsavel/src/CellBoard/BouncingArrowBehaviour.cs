/*
 * Shows a bouncing arrow for the object this component sits on, then removes it. Start builds a
 * BouncingArrowViewController from the public settings and presents it, and OnDestroy dismisses
 * that controller. The component is removed by a touch when DismissOnAnyTouch is set, or by a
 * timer when AutomaticDismissDuration is positive. Awake sets the defaults (no timer, dismiss on
 * touch), which callers can override before Start.
 */
using Belsavel.Core;
using System.Collections;
using Belsavel.InputHandling;

namespace Belsavel.CellBoard
{
    using UnityEngine;
    
    public class BouncingArrowBehaviour : MonoBehaviour
    {
        private BouncingArrowViewController _controller;

        public float AutomaticDismissDuration { get; set; }
        public bool DismissOnAnyTouch { get; set; }
        public Direction Direction { get; set; }
        public Vector3 Offset { get; set; }
        public Vector3 WorldSpaceOffset { get; set; }
        public bool DestroyIfTargetLost { get; set; }

        private void Awake()
        {
            AutomaticDismissDuration = 0.0f;
            DismissOnAnyTouch = true;
        }

        private void Start()
        {
            _controller = new BouncingArrowViewController(transform, Direction, Offset, DestroyIfTargetLost, WorldSpaceOffset);
            BouncingArrowViewController.Present(_controller);
            if (AutomaticDismissDuration > 0.0f) {
                StartCoroutine(DismissWhenExpired());
            }
        }

        private void Update()
        {
            if (DismissOnAnyTouch && TouchInput.IsTouchDown)
            {
                // Destroy(this) removes only this component, not its GameObject, and OnDestroy
                // then dismisses the arrow.
                Destroy(this);
            }
        }

        void OnDestroy()
        {
            if (_controller != null) {
                _controller.Dismiss();
                _controller = null;
            }
        }

        private IEnumerator DismissWhenExpired()
        {
            yield return new WaitForSeconds(AutomaticDismissDuration);
            Destroy(this);
        }
    }
}
