/*
 * Animates the main camera to a point set back from a transform's position along a target
 * rotation, and animates it back on undo. The constructor computes the target once. A null
 * transform leaves the action uninitialized, so Execute, Stop and Undo then do nothing. Execute
 * switches the CameraController into its animate-to-position state, plays the move and raises
 * static start and finish events, with the finish event one frame late. Undo only runs while the
 * controller is still in that state. It returns the camera to the state's cached position and
 * rotation, then restores the starting state.
 */
using UnityEngine;
using System;
using Belsavel.Core;
using Belsavel.CameraTools;

namespace Belsavel.Actions 
{
	public class GameActionZoomToTransformAndRotate : IGameAction
	{
		/// <summary>
		/// The static events start as empty delegates, so they can be invoked without a null check.
		/// </summary>
		public static Action CameraActionStarted = delegate{};
		public static Action CameraActionFinished = delegate{};
		
		public static Action CameraUndoActionStarted = delegate{};
		public static Action CameraUndoActionFinished = delegate{};
		
		private const float kDefaultZoomDistance = 5f;
		
		private Vector3? _transformPosition;
		private float _zoomDistance = 0;
		private Vector3 _offset = Vector3.zero;
		
		private Vector3 _targetPosition = Vector3.zero;
		private Vector3 _targetRotation = Vector3.zero;
		
		private bool _initialized = false;

		public GameActionZoomToTransformAndRotate(Transform transform,  float zoomDistance = kDefaultZoomDistance, Vector3 targetRotation = new Vector3(), Vector3 positionOffset = new Vector3())
		{
			if (transform == null)
			{
				return;
			}
			Initialize(transform.position,zoomDistance,targetRotation,positionOffset);
		}
		
		private void Initialize(Vector3 transformPosition, float zoomDistance, Vector3 targetRotation, Vector3 offset)
		{
			_transformPosition = transformPosition;
			_zoomDistance = zoomDistance;
			_offset = offset;
			_targetRotation = targetRotation;			
			
			// For example, position (0,0,0), rotation zero, distance 5 and offset zero give
			// Euler(0)*forward = (0,0,1), so the target is (0,0,-5): five units back along the
			// view direction.
			_targetPosition = _transformPosition.Value - Quaternion.Euler(_targetRotation) * Vector3.forward * _zoomDistance + _offset;
			
			_initialized = true;
		}
		
		public void Execute() 
		{
			if (!_initialized) 
			{
				return;
			}

			// set the camera state to animate to the new position
			CameraController cameraController = Camera.main.GetComponent<CameraController>();
			cameraController.ChangeState(CameraStateBehaviour.CameraState.AnimateToPosition);
			
			// The direct cast expects the state entered just above to be a CameraStateAnimateTo.
			// Any other type throws an InvalidCastException.
			CameraStateAnimateTo animateTo = (CameraStateAnimateTo)cameraController.GetCurrentState();
			
			CameraActionStarted();
			animateTo.PlayAnimationToPositionAndRotation(cameraController.transform.position, _targetPosition, 
				cameraController.transform.rotation.eulerAngles, _targetRotation,
				() => {
					// Give one frame to the caller to actually do something after camera animation
					CoroutineHelper.WaitOneFrame (() => {
						CameraActionFinished();
					});
				});
		}
		
		public void Stop() 
		{
			if (!_initialized) 
			{
				return;
			}
			
			CameraController cameraController = Camera.main.GetComponent<CameraController>();
			// Stop drops the controller back to its starting state and leaves the camera where the
			// animation reached.
			cameraController.ChangeState(cameraController.GetStartingState().StateID);
		}

		public void Undo()
		{
			if (!_initialized) 
			{
				return;
			}

			if(Camera.main == null)
			{
				return;
			}

			CameraController cameraController = Camera.main.GetComponent<CameraController>();
			if(cameraController == null)
			{
				return;
			}
			
			CameraStateAnimateTo animateToState = cameraController.GetCurrentState() as CameraStateAnimateTo;
			
			// If Stop or another state change has moved the camera out of the animate-to state,
			// Undo does nothing.
			if(animateToState == null)
			{
				return;
			}

			CameraUndoActionStarted();
			// Plays from this action's target back to the position and rotation that the
			// animate-to state cached.
			animateToState.PlayAnimationToPositionAndRotation(_targetPosition, animateToState.CameraCachePosition, 
				_targetRotation, animateToState.CameraCacheRotation,
				() => 
				{
					// The starting state is restored before the one-frame wait, so
					// CameraUndoActionFinished listeners see the controller already back.
					cameraController.ChangeState(cameraController.GetStartingState().StateID);
					CoroutineHelper.WaitOneFrame (() => {
						CameraUndoActionFinished();
					});
				});
		}
	}
}
