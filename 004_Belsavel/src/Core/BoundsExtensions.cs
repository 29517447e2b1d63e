/*
 * Geometry helpers for Bounds. One projects a box's z = 0 face to a screen rectangle through the
 * main camera. The others turn local-space bounds under a Transform into eight world corners, then
 * four extreme XY points, then a flat axis-aligned world box. GetWorld2DExtents writes its corners
 * into the one static _worldCorners buffer, and Get2DAxisAlignedWorldBounds builds on its result,
 * so every caller shares that buffer.
 */
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Core {
	public static class BoundsExtensions {
		private static Vector3[] _worldCorners = new Vector3[8];
		
		/// <summary>
		/// Get the screen space coordinates of the Bounds.
		/// </summary>
	    public static Rect GetScreenRect(this Bounds bounds) {
	        var center = bounds.center;
	        var extents = bounds.extents;

	        // new Vector3(x, y) sets z to 0, so the box's depth is ignored and only the four
	        // corners of one face are projected.
	        var corners = new[] {
	            (Vector2) Camera.main.WorldToScreenPoint(new Vector3(center.x - extents.x, center.y - extents.y)),
				(Vector2) Camera.main.WorldToScreenPoint(new Vector3(center.x + extents.x, center.y - extents.y)),
				(Vector2) Camera.main.WorldToScreenPoint(new Vector3(center.x - extents.x, center.y + extents.y)),
				(Vector2) Camera.main.WorldToScreenPoint(new Vector3(center.x + extents.x, center.y + extents.y))
	        };

	        var min = corners[0];
	        var max = corners[0];
	        for (var i = 0; i < corners.Length; ++i)
	        {
	            min = Vector2.Min(min, corners[i]);
	            max = Vector2.Max(max, corners[i]);
	        }

	        // For example, corners projected to (10,20), (50,20), (10,80) and (50,80) give a min
	        // of (10,20) and a max of (50,80), so the Rect is (10, 20, 40, 60).
	        var screenRect = new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
	        return screenRect;
	    }

		//This mutates the worldCorners object, a Vector3[8]
		public static void GetWorldCorners(this Bounds localBounds, Transform t, ref Vector3[] worldCorners) {
			var ex = localBounds.extents;
	        worldCorners[0] = t.TransformPoint(localBounds.center + new Vector3(-ex.x,  ex.y,  ex.z));
	        worldCorners[1] = t.TransformPoint(localBounds.center + new Vector3(-ex.x,  ex.y, -ex.z));
	        worldCorners[2] = t.TransformPoint(localBounds.center + new Vector3( ex.x,  ex.y, -ex.z));
	        worldCorners[3] = t.TransformPoint(localBounds.center + new Vector3( ex.x,  ex.y,  ex.z));
	        worldCorners[4] = t.TransformPoint(localBounds.center + new Vector3(-ex.x, -ex.y,  ex.z));
	        worldCorners[5] = t.TransformPoint(localBounds.center + new Vector3(-ex.x, -ex.y, -ex.z));
	        worldCorners[6] = t.TransformPoint(localBounds.center + new Vector3( ex.x, -ex.y, -ex.z));
	        worldCorners[7] = t.TransformPoint(localBounds.center + new Vector3( ex.x, -ex.y,  ex.z));
	    }

		//Returns 4 most visible XY points on an arbitrary mesh 3D Bounds.
		public static Vector2[] GetWorld2DExtents(this Bounds localBounds, Transform t) {
			// The static buffer is overwritten here, and the needed points are copied out as
			// Vector2 before returning.
			localBounds.GetWorldCorners(t, ref _worldCorners);

	        var worldExtentPoints = new Vector2[4];
	        
			// Four scans pick, in order, the corner with the highest y, highest x, lowest y and
			// lowest x. The comparisons are strict, so on ties the lowest index wins.
			var extremeIndex = 0;
			var extremeValue = float.NegativeInfinity;
			for(var i = 0; i < _worldCorners.Length; i++) {
				if(_worldCorners[i].y > extremeValue) {
					extremeValue = _worldCorners[i].y;
					extremeIndex = i;
				}
			}
			worldExtentPoints[0] = _worldCorners[extremeIndex];
			
			extremeIndex = 0;
			extremeValue = float.NegativeInfinity;		
			for(var i = 0; i < _worldCorners.Length; i++) {
				if(_worldCorners[i].x > extremeValue) {
					extremeValue = _worldCorners[i].x;
					extremeIndex = i;
				}
			}
			worldExtentPoints[1] = _worldCorners[extremeIndex];
			
			extremeIndex = 0;
			extremeValue = float.PositiveInfinity;
			for(var i = 0; i < _worldCorners.Length; i++) {
				if(_worldCorners[i].y < extremeValue) {
					extremeValue = _worldCorners[i].y;
					extremeIndex = i;
				}
			}
			worldExtentPoints[2] = _worldCorners[extremeIndex];
	
			extremeIndex = 0;
			extremeValue = float.PositiveInfinity;		
			for(var i = 0; i < _worldCorners.Length; i++) {
				if(_worldCorners[i].x < extremeValue) {
					extremeValue = _worldCorners[i].x;
					extremeIndex = i;
				}
			}
			worldExtentPoints[3] = _worldCorners[extremeIndex];
			
			return worldExtentPoints;
		}

		public static Bounds Get2DAxisAlignedWorldBounds(this Bounds localBounds, Transform t) {
			var worldExtents = localBounds.GetWorld2DExtents(t);
			// Width is the right point's x minus the left point's x, and height is the top point's
			// y minus the bottom point's y. For example, left x = -2, right x = 4, bottom y = 1
			// and top y = 5 give a size of 6 by 4, a center of (1, 3), and a depth of 0.
			var worldSize = new Size(worldExtents[1].x - worldExtents[3].x, worldExtents[0].y - worldExtents[2].y);
			var worldCenter = (Vector3) new Vector2(worldExtents[3].x + worldSize.width / 2.0f, worldExtents[2].y + worldSize.height / 2.0f);
			return new Bounds(worldCenter, new Vector3(worldSize.width, worldSize.height, 0.0f));
		}
	}
}
