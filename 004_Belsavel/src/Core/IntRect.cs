/*
 * Holds a grid rectangle as whole numbers and converts it to a Unity Rect for float geometry.
 */
using UnityEngine;

namespace Belsavel.ThousandAndOne.Math
{
	/// <summary>
	/// A rectangle on whole grid units.
	/// </summary>
	public struct IntRect
	{
		public int x;
		public int y;
		public int width;
		public int height;

		public IntRect(int x, int y, int width, int height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Built anew on every read.
		/// </summary>
		public Rect floatRect
		{
			get { return new Rect(x, y, width, height); }
		}
	}
}
