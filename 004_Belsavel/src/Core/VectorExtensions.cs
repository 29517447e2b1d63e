using UnityEngine;

namespace Belsavel.Core
{
	public static class VectorExtensions
	{
		/// <summary>
		/// Equal when every coordinate differs by no more than the tolerance.
		/// </summary>
		public static bool EqualsVector3(this Vector3 a, Vector3 b, float tolerance = 0.01f)
		{
			return Mathf.Abs(a.x - b.x) <= tolerance && Mathf.Abs(a.y - b.y) <= tolerance && Mathf.Abs(a.z - b.z) <= tolerance;
		}

		/// <summary>
		/// Equal when the two rotations are the same within the tolerance; q and -q are one rotation.
		/// </summary>
		public static bool EqualsQuaternion(this Quaternion a, Quaternion b, float tolerance)
		{
			return Mathf.Abs(Quaternion.Dot(a, b)) >= 1f - tolerance;
		}

		/// <summary>
		/// The server's grid runs x along the board's z and z along the board's x.
		/// </summary>
		public static Vector3 ClientToServerVector(this Vector3 v)
		{
			return new Vector3(v.z, v.y, v.x);
		}

		public static Vector3 ServerToClientVector(this Vector3 v)
		{
			return new Vector3(v.z, v.y, v.x);
		}

		/// <summary>
		/// The turn about the vertical axis in whole degrees, 0 to 359.
		/// </summary>
		public static int ClientToServerRotation(this Quaternion q)
		{
			return ((Mathf.RoundToInt(q.eulerAngles.y) % 360) + 360) % 360;
		}
	}
}
