using System;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// The view of the camera it sits on, for telling what the player can see; it announces each
	/// frame in which the camera has moved, turned or zoomed.
	/// </summary>
	public class CameraFrustum : MonoBehaviour
	{
		public event Action FrustumChanged = delegate { };

		private Camera _camera;
		private Vector3 _lastPosition;
		private Quaternion _lastRotation;
		private float _lastFieldOfView;

		private void Awake()
		{
			_camera = GetComponent<Camera>();
		}

		private void LateUpdate()
		{
			Transform view = _camera.transform;
			if (view.position != _lastPosition || view.rotation != _lastRotation || _camera.fieldOfView != _lastFieldOfView)
			{
				_lastPosition = view.position;
				_lastRotation = view.rotation;
				_lastFieldOfView = _camera.fieldOfView;
				FrustumChanged();
			}
		}

		/// <summary>
		/// True when some of the box lies in front of the camera and within the four sides of its
		/// view.
		/// </summary>
		public bool IsVisible(Bounds bounds)
		{
			Transform view = _camera.transform;
			Vector3 origin = view.position;
			Vector3 forward = view.forward;
			float tanHeight = (float)Math.Tan(_camera.fieldOfView * Math.PI / 360.0);
			float tanWidth = tanHeight * _camera.aspect;
			return ReachesInside(bounds, forward, origin)
				&& ReachesInside(bounds, forward * tanWidth - view.right, origin)
				&& ReachesInside(bounds, forward * tanWidth + view.right, origin)
				&& ReachesInside(bounds, forward * tanHeight - view.up, origin)
				&& ReachesInside(bounds, forward * tanHeight + view.up, origin);
		}

		/// <summary>
		/// True when the box reaches the side of the plane through the point that the normal points
		/// to.
		/// </summary>
		private static bool ReachesInside(Bounds bounds, Vector3 normal, Vector3 pointOnPlane)
		{
			Vector3 extents = bounds.extents;
			float reach = Mathf.Abs(normal.x) * extents.x + Mathf.Abs(normal.y) * extents.y + Mathf.Abs(normal.z) * extents.z;
			return Vector3.Dot(normal, bounds.center - pointOnPlane) + reach >= 0f;
		}
	}
}
