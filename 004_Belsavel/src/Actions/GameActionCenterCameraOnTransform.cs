using UnityEngine;
using System;
using Belsavel.CameraTools;

namespace Belsavel.Actions
{
    public class GameActionCenterCameraOnTransform : IGameAction
    {
		private Transform _transform;
		private Vector3   _offset;
		private Action    _animationCompleteCallback;

        public GameActionCenterCameraOnTransform(Transform transform, Vector3 offset = default(Vector3), Action OnAnimationComplete = null)
        {
			_transform    = transform;
			_offset       = offset;
			_animationCompleteCallback = OnAnimationComplete;
        }

        public void Execute()
        {
			if (_transform == null)
			{
				return;
			}

			CameraController cameraController = Camera.main.GetComponent<CameraController>();
			// The previous state is captured before the switch so the center state can hand it
			// back after the move.
			CameraStateBehaviour.CameraState previousState = cameraController.GetCurrentState().GetStateID();
			cameraController.ChangeState(CameraStateBehaviour.CameraState.CenterPosition);
			((CameraStateCenter)cameraController.GetCurrentState()).CenterBoardPosition(_transform.position + _offset,
																						previousState,
																						_animationCompleteCallback);
		}

		// Stop doesn't restore the previous state, because doing that tended to make the user disposition
		// settings (like max zoom) stick. Since GameActionCenterCameraOnTransform is used mostly for guides, the
		// starting state is appropriate.
		public void Stop()
		{
			CameraController cameraController = Camera.main.GetComponent<CameraController>();
			cameraController.ChangeState(cameraController.GetStartingState().StateID);
		}

		/// <summary>
		/// Undo does nothing. Only Stop resets the camera.
		/// </summary>
		public void Undo()
        {
        }
    }
}
