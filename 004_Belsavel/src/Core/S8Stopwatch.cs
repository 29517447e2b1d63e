/*
 * A Stopwatch that adds a fixed start offset to the elapsed time it reports, so timing can
 * continue from an earlier value.
 */
using System;
using System.Diagnostics;

namespace Belsavel.Core
{
	public class S8Stopwatch : Stopwatch
	{
		public S8Stopwatch() { }
		public S8Stopwatch(long startOffsetMilliseconds) { this.StartOffset = TimeSpan.FromMilliseconds(startOffsetMilliseconds); }
		public S8Stopwatch(TimeSpan startOffset) { this.StartOffset = startOffset; }
		
		public TimeSpan StartOffset { get; private set; }
		
		/// <summary>
		/// These use new rather than override, so the offset applies only when the stopwatch is
		/// read through an S8Stopwatch reference.
		/// </summary>
		public new long ElapsedMilliseconds { get { return base.ElapsedMilliseconds + (long) this.StartOffset.TotalMilliseconds; } }
		public new long ElapsedTicks { get { return base.ElapsedTicks + this.StartOffset.Ticks; } }
		
		public override string ToString()
		{
			return this.ElapsedMilliseconds.ToString();
		}
	}
}
