using System;
using UnityEngine;

namespace Belsavel.CameraTools
{
	/// <summary>
	/// A way the camera behaves, one at a time on the camera: the starting state leaves the camera
	/// where it is.
	/// </summary>
	public class CameraStateBehaviour : MonoBehaviour
	{
		public enum CameraState
		{
			Idle,
			CenterPosition,
			AnimateToPosition,
			PlayAnimation
		}

		public virtual CameraState StateID
		{
			get { return CameraState.Idle; }
		}

		public CameraState GetStateID()
		{
			return StateID;
		}
	}

	/// <summary>
	/// Moves the camera until a board position is at the centre of the screen, keeping its height
	/// and angle, then goes back to the state it came from.
	/// </summary>
	public class CameraStateCenter : CameraStateBehaviour
	{
		[SerializeField] private float _duration = 0.5f;

		private bool _moving;
		private Vector3 _from;
		private Vector3 _to;
		private float _elapsed;
		private CameraState _returnState;
		private Action _onComplete;

		public override CameraState StateID
		{
			get { return CameraState.CenterPosition; }
		}

		public void CenterBoardPosition(Vector3 boardPosition, CameraState returnState, Action onComplete)
		{
			_from = transform.position;
			_to = _from + (boardPosition - GroundPointAtScreenCentre());
			_elapsed = 0;
			_moving = true;
			_returnState = returnState;
			_onComplete = onComplete;
		}

		private Vector3 GroundPointAtScreenCentre()
		{
			Vector3 forward = transform.forward;
			float distance = Mathf.Abs(forward.y) < 0.0001f ? 0 : -transform.position.y / forward.y;
			return transform.position + forward * distance;
		}

		private void Update()
		{
			if (!_moving)
			{
				return;
			}
			_elapsed += Time.deltaTime;
			float t = _duration <= 0 ? 1 : Mathf.Clamp01(_elapsed / _duration);
			transform.position = _from + (_to - _from) * t;
			if (t >= 1)
			{
				_moving = false;
				Action onComplete = _onComplete;
				_onComplete = null;
				GetComponent<CameraController>().ChangeState(_returnState);
				if (onComplete != null)
				{
					onComplete();
				}
			}
		}
	}

	/// <summary>
	/// Switches the camera between the states on its object: the one changed to is enabled and the
	/// others disabled. The first state is the starting one.
	/// </summary>
	public class CameraController : MonoBehaviour
	{
		private CameraStateBehaviour _current;

		public CameraStateBehaviour GetStartingState()
		{
			return GetComponents<CameraStateBehaviour>()[0];
		}

		public CameraStateBehaviour GetCurrentState()
		{
			return _current != null ? _current : GetStartingState();
		}

		public void ChangeState(CameraStateBehaviour.CameraState stateID)
		{
			foreach (CameraStateBehaviour state in GetComponents<CameraStateBehaviour>())
			{
				state.enabled = state.StateID == stateID;
				if (state.enabled)
				{
					_current = state;
				}
			}
		}

		private void Start()
		{
			ChangeState(GetStartingState().StateID);
		}
	}

	/// <summary>
	/// Finds where the screen looks at the ground.
	/// </summary>
	public class CameraBoundaryChecker : MonoBehaviour
	{
		/// <summary>
		/// The ground (y = 0) point under a screen point, seen from this object's camera.
		/// </summary>
		public Vector3 GroundPositionFromScreenPoint(Vector2 screenPoint)
		{
			Ray ray = GetComponent<Camera>().ScreenPointToRay(screenPoint);
			float distance = Mathf.Abs(ray.direction.y) < 0.0001f ? 0 : -ray.origin.y / ray.direction.y;
			return ray.origin + ray.direction * distance;
		}
	}
}
