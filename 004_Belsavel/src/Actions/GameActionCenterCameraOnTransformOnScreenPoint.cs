/*
 * Centres the camera on a transform but moves the target so the transform lands near a given
 * screen point instead of mid-screen. The shift is measured on the ground through a
 * CameraBoundaryChecker. The camera then switches to its centre state and animates there, with the
 * previously active state handed along.
 */
using UnityEngine;
using Belsavel.CameraTools;

namespace Belsavel.Actions
{
	public class GameActionCenterCameraOnTransformOnScreenPoint : IGameAction
	{
		private Transform _transform;
		private Vector3   _screenPoint;

		public GameActionCenterCameraOnTransformOnScreenPoint(Transform transform, Vector2 screenPoint)
		{
			_transform   = transform;
			_screenPoint = screenPoint;
		}

		public void Execute()
		{
			if (_transform == null)
			{
				return;
			}

			Vector3 offset = Vector3.zero;

			var checker = GameObject.FindObjectOfType<CameraBoundaryChecker>();

			if (checker)
			{
				// The y coordinate is mirrored against the screen height before the ground lookup;
				// on a 1080-pixel-high screen, y = 100 becomes 980.
				var world_touch_pos = checker.GroundPositionFromScreenPoint(new Vector2(_screenPoint.x, Screen.height - _screenPoint.y));
				var world_center_pos = checker.GroundPositionFromScreenPoint(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));

				// Ground-space gap from the given point to the screen centre; with no checker in
				// the scene it stays zero and Execute simply centres on the transform.
				offset = world_center_pos - world_touch_pos;
			}

			CameraController cameraController = Camera.main.GetComponent<CameraController>();
			CameraStateBehaviour.CameraState previousState = cameraController.GetCurrentState().GetStateID();
			cameraController.ChangeState(CameraStateBehaviour.CameraState.CenterPosition);
			((CameraStateCenter)cameraController.GetCurrentState()).CenterBoardPosition(_transform.position + offset, previousState, null);
		}

		// Stop doesn't restore the previous state, because doing that tended to make the user disposition
		// settings (like max zoom) stick. Since GameActionCenterCameraOnTransformOnScreenPoint is used mostly for guides, the starting state is appropriate.
		public void Stop()
		{
			CameraController cameraController = Camera.main.GetComponent<CameraController>();
			cameraController.ChangeState(cameraController.GetStartingState().StateID);
		}

		public void Undo()
		{
		}
	}
}
