using System;
using UnityEngine;

namespace Belsavel.CameraTools
{
	/// <summary>
	/// Animates the camera from one position (and rotation, in Euler angles) to another, then holds
	/// it there. The position and rotation the camera had when the state was entered are cached, so
	/// a move can be animated back.
	/// </summary>
	public class CameraStateAnimateTo : CameraStateBehaviour
	{
		[SerializeField] private float _duration = 1f;

		private bool _moving;
		private Vector3 _fromPosition;
		private Vector3 _toPosition;
		private Quaternion _fromRotation;
		private Quaternion _toRotation;
		private float _elapsed;
		private Action _onComplete;

		public override CameraState StateID
		{
			get { return CameraState.AnimateToPosition; }
		}

		public Vector3 CameraCachePosition { get; private set; }

		public Vector3 CameraCacheRotation { get; private set; }

		private void OnEnable()
		{
			CameraCachePosition = transform.position;
			CameraCacheRotation = transform.rotation.eulerAngles;
		}

		public void PlayAnimationToPosition(Vector3 fromPosition, Vector3 toPosition, Action onComplete)
		{
			Vector3 rotation = transform.rotation.eulerAngles;
			PlayAnimationToPositionAndRotation(fromPosition, toPosition, rotation, rotation, onComplete);
		}

		public void PlayAnimationToPositionAndRotation(Vector3 fromPosition, Vector3 toPosition, Vector3 fromRotation, Vector3 toRotation, Action onComplete)
		{
			_fromPosition = fromPosition;
			_toPosition = toPosition;
			_fromRotation = Quaternion.Euler(fromRotation);
			_toRotation = Quaternion.Euler(toRotation);
			_elapsed = 0;
			_moving = true;
			_onComplete = onComplete;
		}

		private void Update()
		{
			if (!_moving)
			{
				return;
			}
			_elapsed += Time.deltaTime;
			float t = _duration <= 0 ? 1 : Mathf.Clamp01(_elapsed / _duration);
			transform.position = _fromPosition + (_toPosition - _fromPosition) * t;
			transform.rotation = Quaternion.Slerp(_fromRotation, _toRotation, t);
			if (t >= 1)
			{
				_moving = false;
				Action onComplete = _onComplete;
				_onComplete = null;
				if (onComplete != null)
				{
					onComplete();
				}
			}
		}
	}

	/// <summary>
	/// Plays the camera's animation, a path of positions the camera passes at an even pace over the
	/// duration, then goes back to the starting state.
	/// </summary>
	public class CameraStatePlayAnimation : CameraStateBehaviour
	{
		[SerializeField] private Vector3[] _path = new Vector3[0];
		[SerializeField] private float _duration = 2f;

		private bool _playing;
		private float _elapsed;

		public override CameraState StateID
		{
			get { return CameraState.PlayAnimation; }
		}

		public void Play()
		{
			_elapsed = 0;
			_playing = _path.Length > 0;
		}

		private void Update()
		{
			if (!_playing)
			{
				return;
			}
			_elapsed += Time.deltaTime;
			float t = _duration <= 0 ? 1 : Mathf.Clamp01(_elapsed / _duration);
			float along = t * (_path.Length - 1);
			int from = Mathf.Min((int)along, _path.Length - 1);
			int to = Mathf.Min(from + 1, _path.Length - 1);
			transform.position = _path[from] + (_path[to] - _path[from]) * (along - from);
			if (t >= 1)
			{
				_playing = false;
				CameraController controller = GetComponent<CameraController>();
				controller.ChangeState(controller.GetStartingState().StateID);
			}
		}
	}
}
