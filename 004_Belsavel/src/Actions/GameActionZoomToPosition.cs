using System;
using Belsavel.Core;
using UnityEngine;
using Belsavel.CameraTools;

namespace Belsavel.Actions
{
	public class GameActionZoomToPosition : IGameAction
	{
		/// <summary>
		/// These static hooks are initialised to empty delegates so they can be invoked without
		/// null checks.
		/// </summary>
		public static Action CameraZoomedToPositionStarted  = delegate {};
		public static Action CameraZoomedToPositionFinished = delegate {};
		public static Action CameraUndoZoomedToPositionFinished = delegate {};
		public static Action CameraUndoZoomedToPositionStarted  = delegate {};

		private Vector3 _targetPosition;

		public GameActionZoomToPosition(Vector3 targetPosition)
		{
			_targetPosition   = targetPosition;
		}

		public void Execute()
		{
			// Get the cameraController and set its state to AnimateToPosition
			CameraController cameraController = Camera.main.GetComponent<CameraController>();
			cameraController.ChangeState(CameraStateBehaviour.CameraState.AnimateToPosition);

			var cameraStateAnimateTo = (CameraStateAnimateTo) cameraController.GetCurrentState () ;
			// Started fires before the animation begins, and Finished fires from its completion
			// callback.
			CameraZoomedToPositionStarted();
			cameraStateAnimateTo.PlayAnimationToPosition (
				cameraController.transform.position,
				_targetPosition,
				()=>
				{
					CameraZoomedToPositionFinished();
				});
		}

		public void Stop()
		{
			// Stop doesn't restore the previous state, because doing that tended to make the user disposition
			// settings (like max zoom) stick. Since GameActionZoomToPosition is used mostly for guides, the starting state is appropriate.
			CameraController cameraController = Camera.main.GetComponent<CameraController>();
			cameraController.ChangeState(cameraController.GetStartingState().StateID);
		}

		/// <summary>
		/// Undo animates back to the cached position only while the camera is still in the
		/// animate-to state. Otherwise it returns quietly and no undo events fire.
		/// </summary>
		public void Undo()
		{
			if(Camera.main == null)
			{
				return;
			}

			var cameraController = Camera.main.GetComponent<CameraController>();

			if(cameraController == null)
			{
				return;
			}
			var cameraStateAnimateTo = cameraController.GetCurrentState() as CameraStateAnimateTo;

			if(cameraStateAnimateTo == null)
			{
				return;
			}

			CameraUndoZoomedToPositionStarted();

			cameraStateAnimateTo.PlayAnimationToPosition(_targetPosition, cameraStateAnimateTo.CameraCachePosition, ()=>
			{
				cameraController.ChangeState(cameraController.GetStartingState().StateID);
				//Do this 1 frame later so that GameActionCenterCameraOnTransformOnScreenPoint will be able to reset its state to CenterBoardPosition
				CoroutineHelper.WaitOneFrame(()=>
				{
					CameraUndoZoomedToPositionFinished();
				});
			});
		}
	}
}
