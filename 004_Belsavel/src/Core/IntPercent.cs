/*
 * A fixed-point percentage stored as hundredths of a percent in an int, so an amount of 1234 means
 * 12.34 percent.
 */
using System;

namespace Belsavel.Core {
	public struct IntPercent {
		public IntPercent(int amount) {
			_amount = amount;
		}
		
		private int _amount;
		
		/// <summary>
		/// This divides by 100 to give the percent value, so 1234 gives 12.34.
		/// </summary>
		public float FloatValue { get { return _amount * 0.01f; } }
		public int RoundedValue { get { return UnityEngine.Mathf.RoundToInt(FloatValue); } }
		/// <summary>
		/// The format pads to three integer digits and two decimals, so 1234 shows as 012.34.
		/// </summary>
		public string DisplayValue { get { return FloatValue.ToString("000.00"); } }

		/// <summary>
		/// This divides by 10000 and adds one, so 1234 gives a multiplier of 1.1234.
		/// </summary>
		public float Multiplier { get { return 1.0f + _amount * 0.0001f;} }
		
		public bool IsEmpty { get { return 0 == _amount; } }

		public static IntPercent Max(IntPercent a, IntPercent b) {
			return new IntPercent(Math.Max(a._amount, b._amount));
		}
		
		public static IntPercent Min(IntPercent a, IntPercent b) {
			return new IntPercent(Math.Min(a._amount, b._amount));
		}
		
		public static IntPercent operator+(IntPercent first, IntPercent second) {
			return new IntPercent(first._amount + second._amount);
		}
		
		public static IntPercent operator*(IntPercent first, IntPercent second) {
			return new IntPercent(first._amount * second._amount);
		}
		
		public static IntPercent operator+(IntPercent first, double second) {
			// The double is scaled by 100 and truncated toward zero, so adding 0.129 adds 12,
			// which is 0.12 percent.
			return new IntPercent(first._amount + (int) (second * 100.0));
		}
		
		public static IntPercent operator*(IntPercent first, double second) {
			return new IntPercent(first._amount * (int) (second * 100.0));
		}

		public static IntPercent operator+(IntPercent first, float second) {
			return new IntPercent(first._amount + (int) (second * 100.0f));
		}
		
		public static IntPercent operator*(IntPercent first, float second) {
			return new IntPercent(first._amount * (int) (second * 100.0f));
		}

		public static IntPercent operator+(float first, IntPercent second) {
			return new IntPercent((int) (first * 100.0f) + second._amount);
		}

		public static IntPercent operator*(float first, IntPercent second) {
			return new IntPercent((int) (first * 100.0f) * second._amount);
		}
	}
}
