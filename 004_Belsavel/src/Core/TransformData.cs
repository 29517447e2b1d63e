using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// Struct that holds the Position and Rotation
	/// values of a component.  This is equal to another instance 
	/// within a tolerance of 0.01.
	/// The constructor taking a <see cref="UnityEngine.Transform"/> 
	/// is the most convenient and can be wrapped when applying or sending
	/// the struct.
	/// </summary>
	public struct TransformData
	{
		public Vector3 position;
		public Quaternion rotation;
		
		public TransformData(Transform transform) {
			 this.position = transform.position;
			 this.rotation = transform.rotation;
		}
		public TransformData(Vector3 position, Quaternion rotation) {
			 this.position = position;
			 this.rotation = rotation;
		}
		public TransformData(Vector3 position) {
			 this.position = position;
			 // new Quaternion() is all zeros, not Quaternion.identity.
			 this.rotation = new Quaternion();
		}
		public TransformData(Quaternion rotation) {
			 this.position = new Vector3();
			 this.rotation = rotation;
		}
		public static TransformData? MakeNullable(Vector3? position) {
			if (position == null)
				return null;
			return new TransformData((Vector3) position);
		}
		public static TransformData? MakeNullable(Quaternion? rotation) {
			if (rotation == null)
				return null;
			return new TransformData((Quaternion) rotation);
		}
		/// <summary>
		/// Returns null only when both arguments are null; any missing part is left at its zero
		/// default.
		/// </summary>
		public static TransformData? MakeNullable(Vector3? position, Quaternion? rotation) {
			if (rotation == null)
				return MakeNullable(position);
			if (position == null)
				return MakeNullable(rotation);
			return new TransformData((Vector3) position, (Quaternion) rotation);
		}

		/// <summary>
		/// Equality allows a 0.01 tolerance, but GetHashCode hashes exact values, so two instances
		/// that are Equals can still hash differently.
		/// </summary>
		public override bool Equals (object obj)
		{
			if (!(obj is TransformData)) {
				return false;
			}
			TransformData t = (TransformData) obj;
			if (!position.EqualsVector3(t.position, 0.01f)) {
				return false;
			}
			if (!rotation.EqualsQuaternion(t.rotation, 0.01f)) {
				return false;
			}
			return true;
		}
		public override int GetHashCode ()
		{
			return (position.GetHashCode() + "," + rotation.GetHashCode()).GetHashCode();
		}
	}
}
