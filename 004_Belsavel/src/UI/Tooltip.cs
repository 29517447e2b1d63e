using System.Collections.Generic;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// A view shown beside another one, on the side the direction names, moved by Offset.
	/// </summary>
	public class Tooltip : View
	{
		private readonly List<RectTransform> _ignoreTouchAreas = new List<RectTransform>();
		private bool _hideOnTouchInside;
		private bool _persistent;
		private bool _hideOnTouchOutside;
		private bool _hideOnScroll;

		public Vector2 Offset { get; set; }

		/// <summary>
		/// An area whose touches do not count as touches outside the tooltip.
		/// </summary>
		public void AddIgnoreTouchArea(RectTransform area)
		{
			_ignoreTouchAreas.Add(area);
		}

		/// <summary>
		/// Which touches hide the tooltip (kept for the touch handling).
		/// </summary>
		public void SetHideFlags(bool hideOnTouchInside, bool persistent, bool hideOnTouchOutside, bool hideOnScroll)
		{
			_hideOnTouchInside = hideOnTouchInside;
			_persistent = persistent;
			_hideOnTouchOutside = hideOnTouchOutside;
			_hideOnScroll = hideOnScroll;
		}

		/// <summary>
		/// Places the tooltip against the side of the target that the direction names (on the
		/// target itself when there is none), moves it by Offset and shows it.
		/// </summary>
		public void ShowOnView(RectTransform target, Direction? direction = null)
		{
			Vector3 position = target.position;
			Rect rect = target.rect;
			switch (direction)
			{
				case Direction.West:
					position.x -= rect.width / 2;
					break;
				case Direction.Right:
					position.x += rect.width / 2;
					break;
				case Direction.Down:
					position.y -= rect.height / 2;
					break;
			}
			transform.position = position + (Vector3)Offset;
			Show();
		}
	}
}
