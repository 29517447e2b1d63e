using System;
using System.Collections;
using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// Runs a coroutine for code that is not a MonoBehaviour, on a GameObject of its own that goes
	/// away when the coroutine ends or is stopped.
	/// </summary>
	public class CoroutineHelper : MonoBehaviour
	{
		private bool _running;

		public static new CoroutineHelper StartCoroutine(IEnumerator routine)
		{
			CoroutineHelper helper = new GameObject("CoroutineHelper").AddComponent<CoroutineHelper>();
			helper._running = true;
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
			Destroy(gameObject);
		}

		private static IEnumerator NextFrame(Action action)
		{
			yield return null;
			action();
		}
	}
}
