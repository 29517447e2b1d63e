using UnityEngine;
using Belsavel.CameraTools;

namespace Belsavel.Actions
{
	public class GameActionZoomToTransform : IGameAction
	{
		private const float kDefaultZoomDistance = 5f;

		private Vector3? _transformPosition;
		private float    _zoomDistance;
		private Vector3  _offset;

		private GameActionZoomToPosition _zoomAction;
		
		public GameActionZoomToTransform(Vector3 transformPosition, float zoomDistance, Vector3 offset = default(Vector3))
		{
			Initialize(transformPosition, zoomDistance, offset);
		}

		public GameActionZoomToTransform(Transform transform, float zoomDistance, Vector3 offset = default(Vector3))
		{
			if(transform != null)
			{
				Initialize(transform.position, zoomDistance, offset);
			}
			else
			{
				Initialize(null, zoomDistance, offset);
			}
		}

		public GameActionZoomToTransform(Transform transform) : this(transform, kDefaultZoomDistance)
		{
			
		}

		private void Initialize(Vector3? transformPosition, float zoomDistance, Vector3 offset)
		{
			_transformPosition   = transformPosition;
			// A zero, negative or NaN distance falls back to 5.
			_zoomDistance        = !(zoomDistance > float.Epsilon) ? kDefaultZoomDistance : zoomDistance;
			_offset              = offset;
		}
		
		public void Execute()
		{
			if (_transformPosition == null)
			{
				return;
			}

			// Get the Offset
			var distanceOffset = Camera.main.transform.forward * _zoomDistance;

			// Add the offset to the transform
			Vector3 cameraTargetPosition = (Vector3)_transformPosition - distanceOffset + _offset;

			// The inner zoom action is kept so Stop and Undo can act on it. Before Execute, both
			// do nothing.
			_zoomAction = new GameActionZoomToPosition(cameraTargetPosition);
			_zoomAction.Execute();
		}

		// Stop doesn't restore the previous state, because doing that tended to make the user disposition
		// settings (like max zoom) stick. Since GameActionZoomToTransform is used mostly for guides, the starting state is appropriate.
		public void Stop()
		{
			if (_zoomAction != null)
			{
				_zoomAction.Stop ();
			}
		}
		
		public void Undo()
		{
			if (_zoomAction != null)
			{
				_zoomAction.Undo();
			}
		}
	}
}
