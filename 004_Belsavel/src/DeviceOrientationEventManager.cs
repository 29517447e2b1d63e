/*
 * Records the starting orientation in Start, then polls it forever every half second. When it
 * flips, the new value is stored, a crash-report breadcrumb is left, and DeviceOrientationChanged
 * is raised.
 */
using Belsavel.Core;
using System.Collections;
using UnityEngine;

public class DeviceOrientationEventManager : Singleton<DeviceOrientationEventManager>
{
	public event System.Action DeviceOrientationChanged = () => { };
	public event System.Action EditorResolutionChanged = () => { };

	private bool _isPortrait;
	private Vector2 _previousResolution;
	private float _extraRotationDelay;

	private void Start()
	{
		_isPortrait = DeviceUtils.IsGamePortraitOrientation();
		_previousResolution = new Vector2(Screen.width, Screen.height);
		StartCoroutine(OrientationCheck());
	}

	private IEnumerator OrientationCheck()
	{
		while (true) {
			yield return new WaitForSeconds(0.5f + _extraRotationDelay);
			_extraRotationDelay = 0f;
			if (DeviceUtils.IsGamePortraitOrientation() != _isPortrait)
			{
				_isPortrait = DeviceUtils.IsGamePortraitOrientation();
				CrashReporterController.Instance.LeaveBreadcrumb("Rotating");
				// After a change the next check waits 3.5 seconds, and the following line resets
				// the delay back to 0.5.
				_extraRotationDelay = 3.0f;
				DeviceOrientationChanged();
			}
		}
	}
}
