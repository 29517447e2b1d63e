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
	}
}
