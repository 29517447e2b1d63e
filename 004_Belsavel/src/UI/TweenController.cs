using System;
using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// A tween that a TweenController drives: it shows the state at a progress from 0 to 1.
	/// </summary>
	public abstract class TweenBase : MonoBehaviour
	{
		public abstract void ApplyProgress(float progress);
	}

	/// <summary>
	/// A tween between a source and a target value.
	/// </summary>
	public interface ITargetable<T>
	{
		T Source { get; set; }
		T Target { get; set; }
	}

	/// <summary>
	/// Runs the tweens on its object and its children over Duration seconds: Once plays them
	/// forward, OnceReverse backward, PingPong back and forth until stopped (switching a playing
	/// PingPong to OnceReverse lets it wind down to the start). A one-shot plays one pass whatever
	/// the style, then calls back.
	/// </summary>
	public class TweenControllerBase : MonoBehaviour
	{
		public enum TweenStyle
		{
			Once,
			OnceReverse,
			PingPong
		}

		[SerializeField] private TweenStyle _style;
		[SerializeField] private float _duration = 0.5f;

		private float _progress;
		private int _direction;
		private bool _oneShot;
		private Action _onComplete;

		public TweenStyle Style
		{
			get { return _style; }
			set { _style = value; }
		}

		public bool IsPlaying
		{
			get { return _direction != 0; }
		}

		public void Play()
		{
			Begin(_style == TweenStyle.OnceReverse ? -1 : 1, false, null);
		}

		public void PlayOneShot(Action onComplete)
		{
			Begin(1, true, onComplete);
		}

		public void PlayOneShotReverse(Action onComplete)
		{
			Begin(-1, true, onComplete);
		}

		public void Stop()
		{
			_direction = 0;
			_onComplete = null;
		}

		/// <summary>
		/// Stops and puts the tweens back at the start.
		/// </summary>
		public void ResetController()
		{
			Stop();
			_progress = 0;
			Apply();
		}

		private void Begin(int direction, bool oneShot, Action onComplete)
		{
			_direction = direction;
			_oneShot = oneShot;
			_onComplete = onComplete;
			_progress = direction > 0 ? 0 : 1;
			Apply();
		}

		private void Update()
		{
			if (_direction == 0)
			{
				return;
			}
			_progress = _duration > 0 ? Mathf.Clamp01(_progress + _direction * Time.deltaTime / _duration) : (_direction > 0 ? 1 : 0);
			Apply();
			bool atEnd = _direction > 0 ? _progress >= 1 : _progress <= 0;
			if (!atEnd)
			{
				return;
			}
			if (!_oneShot && (_style == TweenStyle.PingPong || (_style == TweenStyle.OnceReverse && _direction > 0)))
			{
				_direction = -_direction;
				return;
			}
			Action onComplete = _onComplete;
			Stop();
			if (onComplete != null)
			{
				onComplete();
			}
		}

		private void Apply()
		{
			foreach (TweenBase tween in GetComponentsInChildren<TweenBase>())
			{
				tween.ApplyProgress(_progress);
			}
		}
	}

	public class TweenController : TweenControllerBase
	{
	}
}
