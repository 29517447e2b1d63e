/*
 * An immutable integer 2D vector whose instances come only from Of, which memoizes every (x, y)
 * pair in a static dictionary keyed first by x, then by y. The integer operators route their
 * results through Of, so those results enter the cache too. The float multiplications return a
 * plain Vector2 instead. Equality and hashing use only the two components.
 */
using System;
using System.Collections.Generic;

using Belsavel.ThousandAndOne.Math;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Core {
	[Serializable]
	public struct IntVector2 {
		// Aka IntVector
		public readonly int x;
		public readonly int y;

		// Constructor is private, must use Of.
		private IntVector2(int x, int y) {
			this.x = x;
			this.y = y;
		}

		/// <summary>
		/// Each distinct pair that is requested adds an entry, and nothing here removes entries.
		/// </summary>
		private static Dictionary<int, Dictionary<int, IntVector2>> _cache = new Dictionary<int, Dictionary<int, IntVector2>>();
		
		public static IntVector2 Of(int x, int y) {
			Dictionary<int, IntVector2> cacheX;
			if (!_cache.TryGetValue(x, out cacheX))
			{
				cacheX = new Dictionary<int, IntVector2>();
				_cache[x] = cacheX;
			}

			IntVector2 result;
			if (!cacheX.TryGetValue(y, out result))
			{
				result = new IntVector2(x, y);
				cacheX[y] = result;
			}

			return result;
		}

		public Vector2 floatVector2 { get { return new Vector2(this.x, this.y); } }

		public static IntVector2 Zero { get { return Of(0, 0); } }
		public static IntVector2 One { get { return Of(1, 1); } }
		public static IntVector2 Right { get { return Of(1, 0); } }
		public static IntVector2 Up { get { return Of(0, 1); } }

		public override bool Equals(object obj)
		{
			// Any object that is not an IntVector2, including null, compares unequal.
			if (!(obj is IntVector2))
				return false;
			
			var o = (IntVector2) obj;
			return this.x == o.x && this.y == o.y;
		}

		public override string ToString() {
			return string.Format ("({0},{1})", x, y);
		}

		public override int GetHashCode()
		{
			// For example, (1,2) hashes as 23 * 31 + 1 = 714, then 714 * 31 + 2 = 22136.
			int hash = 23;
			hash = hash * 31 + x;
			hash = hash * 31 + y;
			return hash;
		}

		public static bool operator ==(IntVector2 a, IntVector2 b) { return a.x == b.x && a.y == b.y; }
		public static bool operator !=(IntVector2 a, IntVector2 b) { return !(a == b);}

		public static IntVector2 operator +(IntVector2 a, IntVector2 b) { return Of(a.x + b.x, a.y + b.y); }
		public static IntVector2 operator -(IntVector2 a, IntVector2 b) { return Of(a.x - b.x, a.y - b.y); }
		public static IntVector2 operator *(IntVector2 a, int b) { return Of(a.x * b, a.y * b); }
		public static IntVector2 operator *(int a, IntVector2 b) { return b * a; }
		/// <summary>
		/// Float scaling leaves the integer grid, so the result is a new Vector2 and never touches
		/// the cache.
		/// </summary>
		public static Vector2 operator *(IntVector2 a, float b) { return new Vector2(a.x * b, a.y * b); }
		public static Vector2 operator *(float a, IntVector2 b) { return b * a; }
	}
}
