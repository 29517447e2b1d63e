using System;
using System.Collections;
using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// A coroutine started for code that is not a MonoBehaviour.
	/// </summary>
	public interface ICoroutineHelper
	{
		bool IsRunning();
		void Stop();
	}

	/// <summary>
	/// Runs a coroutine for code that is not a MonoBehaviour, on a GameObject of its own that goes
	/// away when the coroutine ends (unless kept) or is stopped.
	/// </summary>
	public class CoroutineHelper : MonoBehaviour, ICoroutineHelper
	{
		private bool _running;
		private bool _destroyWhenDone = true;
		private Action _onComplete;

		public static new CoroutineHelper StartCoroutine(IEnumerator routine)
		{
			return StartCoroutine(routine, null, true);
		}

		/// <summary>
		/// Runs the routine, then onComplete (when given) if it was not stopped; with
		/// destroyWhenDone false the helper's object stays once the routine has ended.
		/// </summary>
		public static CoroutineHelper StartCoroutine(IEnumerator routine, Action onComplete, bool destroyWhenDone)
		{
			CoroutineHelper helper = new GameObject("CoroutineHelper").AddComponent<CoroutineHelper>();
			helper._running = true;
			helper._onComplete = onComplete;
			helper._destroyWhenDone = destroyWhenDone;
			((MonoBehaviour)helper).StartCoroutine(helper.Run(routine));
			return helper;
		}

		/// <summary>
		/// Calls the action on the next frame.
		/// </summary>
		public static CoroutineHelper WaitOneFrame(Action action)
		{
			return StartCoroutine(NextFrame(action));
		}

		public bool IsRunning()
		{
			return _running;
		}

		public void Stop()
		{
			_running = false;
			StopAllCoroutines();
			Destroy(gameObject);
		}

		private IEnumerator Run(IEnumerator routine)
		{
			yield return routine;
			_running = false;
			if (_onComplete != null)
			{
				_onComplete();
			}
			if (_destroyWhenDone)
			{
				Destroy(gameObject);
			}
		}

		private static IEnumerator NextFrame(Action action)
		{
			yield return null;
			action();
		}
	}
}
