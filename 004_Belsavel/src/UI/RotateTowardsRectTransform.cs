using System;
using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// Turns its object in the screen's plane so that its up side points at the target.
	/// </summary>
	public class RotateTowardsRectTransform : MonoBehaviour
	{
		public RectTransform Target { get; set; }

		private void LateUpdate()
		{
			if (Target == null)
			{
				return;
			}
			Vector3 direction = Target.position - transform.position;
			if (direction.x != 0 || direction.y != 0)
			{
				transform.rotation = Quaternion.Euler(0, 0, (float)(Math.Atan2(direction.y, direction.x) * 180 / Math.PI) - 90);
			}
		}
	}
}
